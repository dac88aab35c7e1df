/*
 * The player's hull and shield, shown as percentages, with spoken shield levels. Start scales the
 * shield and regeneration by upgrades, fills both, starts regeneration once per second and prints.
 * Hit drains the shield first and carries any overflow into HP. At zero HP the player is fully
 * restored if Player.immune; otherwise TheEnd goes to the parent.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Hull_Player : MonoBehaviour {
	public int maxHP;

	public int maxShield;

	public int shieldReg;

	public TextMesh shieldText;

	public TextMesh hullText;

	public AudioSource soundObject;

	private int HP;

	private int shield;

	public Hull_Player()
	{
		maxHP = 100;
		maxShield = 200;
		shieldReg = 1;
		HP = 100;
		shield = 100;
	}

	public virtual void Start()
	{
		if (PlayerUpgrade.GetUpgrade((int)PlayerUpgrade.upgradeFlags.shieldCapacity) != 0)
		{
			// A 25% upgrade gives 200 × 1.25 = 250. The int cast truncates, so shieldReg 1 with
			// 50% stays 1.
			maxShield = (int)(maxShield * (1f + PlayerUpgrade.GetUpgradeValue((int)PlayerUpgrade.upgradeFlags.shieldCapacity) / 100f));
		}
		if (PlayerUpgrade.GetUpgrade((int)PlayerUpgrade.upgradeFlags.shieldReg) != 0)
		{
			shieldReg = (int)(shieldReg * (1f + PlayerUpgrade.GetUpgradeValue((int)PlayerUpgrade.upgradeFlags.shieldReg) / 100f));
		}
		HP = maxHP;
		shield = maxShield;
		StartCoroutine(ShieldReg());
		Print();
	}

	public virtual void Print()
	{
		// Percentages are floored: shield 149 of 200 shows 74%.
		shieldText.text = Mathf.FloorToInt(100f * shield / maxShield) + "%";
		hullText.text = Mathf.FloorToInt(100f * HP / maxHP) + "%";
	}

	public virtual void ShieldRegenerate(int i)
	{
		shield = Mathf.Min(shield + i, maxShield);
		Print();
	}

	public virtual int GetShield()
	{
		return shield;
	}

	public virtual IEnumerator ShieldReg()
	{
		while (true)
		{
			if (shield < maxShield)
			{
				int oldShield = shield;
				shield = Mathf.Min(shield + shieldReg, maxShield);
				// The else-if chain plays at most one of the 100, 75 and 50 lines per tick; the
				// 25% check is separate and can play alongside them.
				if (oldShield < maxShield && shield == maxShield)
				{
					Voice.PlayOne("u Shiels 100%");
				}
				else if (oldShield < maxShield * 0.75f && shield >= maxShield * 0.75f)
				{
					Voice.PlayOne("u Shield 75%");
				}
				else if (oldShield < maxShield * 0.5f && shield >= maxShield * 0.5f)
				{
					Voice.PlayOne("u Shield 50%");
				}
				if (oldShield < maxShield * 0.25f && shield >= maxShield * 0.25f)
				{
					Voice.PlayOne("u Shield 25%");
				}
				Print();
			}
			yield return new WaitForSeconds(1f);
		}
	}

	public virtual void Hit(DamageInfo damageInfo)
	{
		if (HP >= 1)
		{
			if (shield > 0)
			{
				soundObject.Play();
			}
			int oldShield = shield;
			shield = (int)(shield - damageInfo.damage);
			// The chain is checked from the lowest level up, so one big hit that crosses several
			// levels announces only the lowest.
			if (oldShield > 0 && shield <= 0)
			{
				Voice.PlayOne("u Shield down");
			}
			else if (oldShield > maxShield * 0.25f && shield <= maxShield * 0.25f)
			{
				Voice.PlayOne("u Shield 25%");
			}
			else if (oldShield > maxShield * 0.5f && shield <= maxShield * 0.5f)
			{
				Voice.PlayOne("u Shield 50%");
			}
			else if (oldShield > maxShield * 0.75f && shield <= maxShield * 0.75f)
			{
				Voice.PlayOne("u Shield 75%");
			}
			if (shield < 0)
			{
				// Overflow goes into HP: shield 10 and damage 30 leave shield -20, so HP loses 20
				// and the shield becomes 0.
				HP -= -shield;
				shield = 0;
			}
			if (HP < 1)
			{
				if (Player.immune)
				{
					HP = maxHP;
					shield = maxShield;
				}
				else
				{
					HP = 0;
					transform.parent.gameObject.SendMessage("TheEnd");
				}
			}
			else
			{
				gameObject.SendMessage("FlashRed", 0.3f);
			}
			// Any hit taken while a jump is pending marks the jump as failed.
			if (Navigation.IsAwaitingJump())
			{
				Navigation.SetFailure(true);
			}
			Print();
		}
	}
}
