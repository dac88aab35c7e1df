/*
 * Saves the settings, gives the left-handed flag to each active HUDIconPosition in the scene, then
 * has Player reload its settings.
 */
using System;
using UnityEngine;

[Serializable]
public class InGameSettings : MonoBehaviour {
	public virtual void SaveSettings()
	{
		MUI_data.Save();
		bool leftHanded = MUI_data.Get(eSettingsCheck.handsLeft);
		HUDIconPosition[] icons = ((HUDIconPosition[])UnityEngine.Object.FindObjectsOfType(typeof(HUDIconPosition)));

		for (int i = 0; i < icons.Length; i++)
		{
			HUDIconPosition icon = icons[i];
			icon.ValidateHand(leftHanded);
		}
		Player.UpdateSettings();
	}

}
