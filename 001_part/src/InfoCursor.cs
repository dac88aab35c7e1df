/*
 * Shows the name, distance and health bar of the hull in front of the head. ResetTarget picks a
 * target, keeps it only if its party matches, and refreshes it four times 0.2 s apart before
 * picking again. Without a target it hides the pivot and searches again 0.2 s later. Update turns
 * the pivot toward the target each frame with roll removed.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class InfoCursor : MonoBehaviour {
	public Transform pHead;

	public Transform pPivot;

	public TextMesh text;

	public Renderer progress;

	public TextMesh text2;

	public GameObject infinityHP;

	public Hull pTarget;

	private Hull lastTarget;

	public eParty party;

	public InfoCursor()
	{
		party = eParty.enemy;
	}

	public virtual void OnEnable()
	{
		lastTarget = null;
		pTarget = null;
		StartCoroutine(ResetTarget());
	}

	public virtual IEnumerator ResetTarget()
	{
		pPivot.gameObject.SetActive(false);
		yield return new WaitForSeconds(1);
		while (true)
		{
			int count = 0;
			pTarget = ShipsManager.GetBestHullForInfoCursor(pHead.position, pHead.forward, 0.71f, eParty.all);
			if (pTarget && pTarget.GetParty() != party)
			{
				pTarget = null;
			}
			while (count < 4)
			{
				count++;
				if (pTarget)
				{
					pPivot.gameObject.SetActive(true);
					progress.material.SetFloat("_progress", pTarget.GetHPPercent());
					int dist = (int)Vector3.Magnitude(transform.position - pTarget.gameObject.transform.position);
					text.text = pTarget.GetName();
					text2.text = string.Empty + dist;
					// Text layout and the immune icon update only when the target changes.
					if (lastTarget != pTarget)
					{
						lastTarget = pTarget;
						text.gameObject.SendMessage("Calculate");
						infinityHP.SetActive(pTarget.immune);
					}
				}
				else
				{
					text.text = "...";
					pPivot.gameObject.SetActive(false);
					// Setting count to 10 ends the refresh loop, so a new search follows the wait.
					count = 10;
				}
				yield return new WaitForSeconds(0.2f);
			}
		}
	}

	public virtual void Update()
	{
		if (pTarget)
		{
			pPivot.LookAt(pTarget.transform);
			Vector3 euler = pPivot.localEulerAngles;
			euler.z = 0;
			pPivot.localEulerAngles = euler;
		}
	}
}
