/*
 * Saves mission, upgrade and checkpoint progress, checks that no raw preference holds the plain
 * JSON key, then resets the engine and reloads.
 */
using UnityEngine;
using Xunit;

public class SaveTests : EngineTest
{
	[Fact]
	public void ProfileSaveComesBackOnTheNextStart()
	{
		AntiCheat.Initialize();
		Profile.initialized = true;
		Profile.ClearSaveData();
		Profile.maxMission = 3;
		Profile.currentMissionIndex = 3;
		PlayerUpgrade.UpgradeShip((int)PlayerUpgrade.upgradeFlags.shieldReg);
		MissionCheckpoint.Load(3);
		Profile.Save();

		// The raw preference is encoded, not the plain JSON.
		Assert.DoesNotContain(PlayerPrefs.All(), p => p.Value.Contains("upgrade_points"));

		Engine.Reset(dataFolder);
		// Cleared after the reset so the asserted values can only come from stored preferences.
		Profile.ClearSaveData();
		Profile.Load();

		Assert.Equal(4, Profile.maxMission);
		Assert.Equal(1, PlayerUpgrade.GetUpgrade((int)PlayerUpgrade.upgradeFlags.shieldReg));
		Assert.Equal(3, MissionCheckpoint.GetSave());
		Assert.Equal(3, Profile.currentMissionIndex);
	}
}
