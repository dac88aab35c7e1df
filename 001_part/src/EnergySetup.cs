/*
 * Three energy presets for the player ship. Each preset sets the top speed and shield
 * regeneration, recolours the two arrow indicators and shows a translated message with the
 * regeneration multiplier and the speed. Shield gives speed 60 and regen 3, engine gives 115 and
 * 0, and equal gives 80 and 1. The arrow and material arrays need at least two and three entries.
 * Only the shield and engine presets also play a voice line.
 */
using UnityEngine;

[System.Serializable]
public class EnergySetup : MonoBehaviour {

	public FlyPlayer flyPlayer;
	public Hull_Player hullPlayer;

	public Renderer[] arrow;
	public Material[] material;
	


	virtual public void Start () {

	}
	

	virtual public void Energy2Shield () {

		float value = 3;

		flyPlayer.SetMaxSpeed(60);
		hullPlayer.shieldReg = (int)value;

		// The side that is favoured gets material 1, and the other side gets material 2; the equal
		// preset uses material 0 for both.
		arrow[0].material = material[1];
		arrow[1].material = material[2];

		// The message shows "x3" for the multiplier and "60" for the speed.
		string str = Trl.Get("tEnergyToShield") +"\n\n"+ Trl.GetFormat("tEnergyParam", "x" + (int)value, "60");

		Message.Show(str, 3f);

		Voice.Play("u Shield Module Activated");

	}

	virtual public void Energy2Engine () {

		int value = 0;

		flyPlayer.SetMaxSpeed(115);
		hullPlayer.shieldReg = value;

		arrow[0].material = material[2];
		arrow[1].material = material[1];

		string str = Trl.Get("tEnergyToEngine") +"\n\n"+ Trl.GetFormat("tEnergyParam", "x" + (int)value, "115");

		Message.Show(str, 3f);

		Voice.Play("u Speed Module Activated");

	}

	virtual public void EnergyEqual () {

		float value = 1;

		flyPlayer.SetMaxSpeed(80);
		hullPlayer.shieldReg = (int)value;

		arrow[0].material = material[0];
		arrow[1].material = material[0];

		string str = Trl.Get("tEnergyEqual") +"\n\n"+ Trl.GetFormat("tEnergyParam", "x" + (int)value, "80");

		Message.Show(str, 3f);

	}
}
