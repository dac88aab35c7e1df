/*
 * Adapts this game to the cloud-save interface. It reports fixed identifiers, hands save export,
 * import, preview and comparison to Profile, and drives menu UI that it finds by object name under
 * MUI_Camera. Scene-name checks decide when a changed local save may be sent and when the conflict
 * box may open. The import-from-old-cloud hooks are switched off and left empty.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;



[System.Serializable]
public class CloudSave_Game : CloudSave_GameInterface
{
	public static string gameID = "Starfighter";
	public static string gameVersion = "1.0.0.0";

	public static bool IsCloudEnabled ()
	{
		// Test builds without saves turn cloud off; every other build has it on.
		if (Platform.testVersionWithoutSaves) return false;

		return true;
	}


	public override string GetTextsLanguageID ()
	{
		return Trl.GetLanguage();
	}

	public override string GetGameID ()
	{
		return gameID;
	}

	public override string GetGameVersion ()
	{
		return gameVersion;
	}

	void LoadMainMenuScene ()
	{
		SceneManager.LoadScene (LoadingLevel.levelMainMenu);
	}

	public override void BackToMainMenuScene ()
	{
		LoadMainMenuScene ();
	}

	public override string GetSaveName ()
	{
		return "gameplay";
	}



	public override GameObject GetCloudStatusLineObject ()
	{
		// Lookups go by hierarchy names, so renaming these objects makes this return null.
		var cameraMenu = GameObject.Find("MUI_Camera");
        if (!cameraMenu) return null;

		var cloudStatus = cameraMenu.transform.Find("MainScreen/Anchor Center/Cloud_Status_Text");
        return cloudStatus ? cloudStatus.gameObject : null;
	}

    public override bool CanSendChangedLocalSaveInCurrentLevel ()
	{
		// Sending is allowed in every scene except one named loading, compared case-insensitively.
		return !String.Equals (SceneManager.GetActiveScene().name, "loading", StringComparison.OrdinalIgnoreCase);
    }


	public override bool ShowCloudSavesConflictMessageBox ()
	{
		// The conflict box opens only in the main menu scene; a false return means it was not
		// shown.
		if (!String.Equals (SceneManager.GetActiveScene().name, LoadingLevel.levelMainMenu, StringComparison.OrdinalIgnoreCase))
		{
			return false;
		}

		var cameraMenu = GameObject.Find("MUI_Camera");
        if (!cameraMenu) return false;

		var cloudConflictMessage = cameraMenu.transform.Find("CloudConflictMessage");
        if (!cloudConflictMessage) return false;
                        
        var MUIScript = cameraMenu.GetComponent("MUI_setup_ShowHide");
        // Hides the other menu screens first; DontRequireReceiver keeps a missing handler from
        // raising an error.
        if (MUIScript) MUIScript.SendMessage ("MUISetupHideAll", true, SendMessageOptions.DontRequireReceiver);
                        
		cloudConflictMessage.gameObject.SetActive(true);
		return true;
	}


	public override void PlaySound (CloudSave_GameInterface.SoundType sndType)
	{
		// Only the OK sound is mapped; other sound types play nothing.
		if (sndType == CloudSave_GameInterface.SoundType.OK)
		{
			MUI_Sound.Play (MUI_Sound.Sound.Accept);
		}
   	}

	public override void OnShowCloudScreens ()
	{
		
	}

	public override bool IsShowImportFromOldCloudButton ()
	{
		return false;
	}

	public override void OnImportFromOldCloud ()
	{
		
	}

	public override bool IsShowFirstTimeLoginImportOldCloudMessage ()
	{
		return false;
	}
      
	public override uint GetSaveCloudUserId ()
	{
		return Profile.GetSaveCloudUserId();
	}

	public override string ExportGameSave ()
	{
		return Profile.ExportCloudSave();
	}

	public override void ImportGameSave (string cloudSave)
	{
		// The save is stored before Profile is told about the import.
		Profile.StoreGameSave (cloudSave);
        Profile.OnImportedCloudSave ();
    }

	public override void DeleteLocalSaveOnRegister ()
	{
		Profile.DeleteSaveOnRegisterNewCloudAccount();
	}
	
	public override string GetSavePreviewLabels ()
	{
		return Profile.GetSavePreviewLabels ();
	}
    
	public override string GetSavePreview (string save)
    {
        save = save.Trim();
        // Whitespace-only text counts as no save and gets a translated notice instead of a
        // preview.
        if (save.Length == 0) return Trl.Get ("tCloudNoSaveInCloudInfo");

        return Profile.GetSavePreview (save);
	}

	public override CloudSave_GameInterface.CompareSaveResult CompareSave (string save1, string save2)
	{
		save1 = save1.Trim();
		save2 = save2.Trim();


		// Comparison is on trimmed text: two empty saves give SAME, and with one empty (e.g. save1
		// empty, save2 "abc") the empty side makes the result OUT_OF_DATE or UP_TO_DATE.
		if (save1 == save2)
        {
			// same or empty
            return CloudSave_GameInterface.CompareSaveResult.SAME;
        }

        if (save1.Length == 0)
        {
            return CloudSave_GameInterface.CompareSaveResult.OUT_OF_DATE;
        }

        if (save2.Length == 0)
        {
            return CloudSave_GameInterface.CompareSaveResult.UP_TO_DATE;
        }

		// Two different non-empty saves are ranked by Profile.
		return Profile.CompareSave (save1, save2);
	}
}
