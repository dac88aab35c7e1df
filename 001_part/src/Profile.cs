using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class Profile : MonoBehaviour
{
    [System.NonSerialized]
    public static int currentMissionIndex = -1;
    [System.NonSerialized]
    public static int maxMission = 0;
    [System.NonSerialized]
    public static int gameMode;
    [System.NonSerialized]
    public static string saveGameName = "SaveGame";
    [System.NonSerialized]
    public static int saveVersion = 1;

    // SAVE SYSTEM  
    [System.NonSerialized]
    private static Crew crew;
    [System.NonSerialized]
    public static uint saveUID = 0; // 0 means no save, no playerId
    [System.NonSerialized]
    public static int startGameSaveVersion;
    [System.NonSerialized]
    public static string startGameAppVersion;
    [System.NonSerialized]
    public static int startGameCloudSaveUserID = 0; // 0 = local
    [System.NonSerialized]
    public static bool savedWithFull = false;
    [System.NonSerialized]
    public static bool savedWithTrial = false;

    [System.NonSerialized]
    public static bool initialized;

    public void Start()
    {
        initialized = true;        
        ClearSaveData();
        Load ();
        gameObject.SendMessage("StartPilot");
    }

    public static Crew GetCrew()
    {
        if ( crew == null )
            crew = new Crew();
        return crew;
    }

    public static bool ShowMissionsInMenu()
    {
        return currentMissionIndex < 0;
    }

    public static bool IsGameUnlocked()
    {
        return true;
    }

    // SAVE SYSTEM
    public static uint GenerateSaveUID()
    {
        return (uint)(1 + (Time.time + Rnd.R(0f, 1f)) * 100000 + DateTime.Now.Millisecond + DateTime.Now.Second * 1000 + DateTime.Now.Minute * 1000 * 60);
    }

    public static void ClearSaveData()
    {
        currentMissionIndex = 0;
        maxMission = 0;
        crew = new Crew();
        Crew.upgradePoints = 0;
        PlayerUpgrade.Clear();
        MissionCheckpoint.Clear();

        saveUID = GenerateSaveUID();

        startGameSaveVersion = saveVersion;
        startGameAppVersion = GameConfig.GetApplicationVersion();
        startGameCloudSaveUserID = (int)CloudSave_UserSession.logged_account_id;
        savedWithFull = false;
        savedWithTrial = false;
    }

	public static void Load()
	{
		ClearSaveData();
		
        if(HaveGameSave())
        {
    		string playerSave = LoadGameSave();

    		int saveVer = 0;
            string saveApp = null;
            startGameCloudSaveUserID = 0; // force default value to 0

    		JSONObject save = new JSONObject(playerSave);

    		save.GetField(ref saveUID, "uid");
    		save.GetField(ref startGameSaveVersion, "startVer");
    		save.GetField(ref startGameAppVersion, "startApp");
    		save.GetField(ref saveVer, "ver");
    		save.GetField(ref saveApp, "app");
    		save.GetField(ref startGameCloudSaveUserID, "csUID");
    		save.GetField(ref savedWithFull, "full");
            save.GetField(ref savedWithTrial, "trial");

    		save.GetField(ref maxMission, "mission");
    		JSONObject pointsj = save.GetField("upgrade_points");
    		PlayerUpgrade.Load(pointsj);

    		int cp = -1;
    		save.GetField(ref cp, "cp");
    		MissionCheckpoint.Load(cp);
    		GetCrew().Load(save.GetField("crew"));
        }   	
		// INTENTIONALLY SET CURRENT MISSION TO MAX MISSION
        currentMissionIndex = maxMission - 1;
		MissionSelect.ValidateMaxMission();
	}

	private static string GetSaveString(bool emptySaveUID)
	{
		maxMission = Mathf.Max(maxMission, currentMissionIndex + 1);	
        
        if(saveUID == 0)
            saveUID = GenerateSaveUID(); // CLOUDSAVE
        if(startGameCloudSaveUserID == 0)
            startGameCloudSaveUserID = (int)CloudSave_UserSession.logged_account_id; // when we can't register userID (edge case?) then assign id to be sure don't overwrite it with logged user

	    bool currFull = false;
        #if FULL_VERSION || UNITY_EDITOR
        savedWithFull = true;
        currFull = true;
        #endif
    
		JSONObject save = new JSONObject(JSONObject.Type.OBJECT);
		save.AddField("uid", emptySaveUID ? 0L : (int)saveUID);
		save.AddField("startVer", startGameSaveVersion);
		save.AddField("startApp", startGameAppVersion);
		save.AddField("ver", saveVersion);
		save.AddField("app", GameConfig.GetApplicationVersion());
		save.AddField("csUID", startGameCloudSaveUserID);
		save.AddField("full", savedWithFull);
        save.AddField("trial", savedWithTrial);
		save.AddField("currFull", currFull);

		save.AddField("mission", maxMission);
		save.AddField("upgrade_points", PlayerUpgrade.GetSave());
		int cp = MissionCheckpoint.GetSave();
		save.AddField("cp", cp);
		save.AddField("crew", GetCrew().GetSave());

		return save.Print();
	}

	public static void Save()
	{
	    if(!initialized)
	        return;
	        
		Crew.upgradePoints += Crew.pointsToAdd;
		Crew.pointsToAdd = 0;
		string str = GetSaveString(false);
		Debug.Log(str);
		StoreGameSave(str);	
	}

    public static void OnImportedCloudSave()
    {
        ClearSaveData();
    }

    public static bool HaveGameSave()
    {
        return ObscuredPrefs.HasKey(saveGameName);
    }

    public static string LoadGameSave()
    {
		return ObscuredPrefs.GetString(saveGameName); // LOCAL
    }

    public static void StoreGameSave(string gameSave)
    {
		ObscuredPrefs.SetString(saveGameName, gameSave);
		ObscuredPrefs.Save(); // LOCAL
    }

    public static void DeleteGameSave(bool deleteOnCloud)
    {
        ObscuredPrefs.DeleteKey(saveGameName);
        CloudSave_Controller.ResetLastSendTime();

        if(deleteOnCloud)
            CloudSave_Controller.Instance.TrySendDeletedSave();

        ClearSaveData();
    }

    public static string ExportCloudSave()
    {
        string exportSave = null;
        
        if(HaveGameSave())
        {
            exportSave = LoadGameSave();
            if(GetSaveCloudUserId(exportSave) == 0)
            {
                startGameCloudSaveUserID = (int)CloudSave_UserSession.logged_account_id;
                var newSave = new JSONObject(exportSave);
                newSave.SetField("csUID", startGameCloudSaveUserID);
                exportSave = newSave.Print();

                StoreGameSave(exportSave);
            }
        }
        else
        {
            ClearSaveData();
            exportSave = GetSaveString(true);
        }
        
        return exportSave;
    }

    public static uint GetSaveCloudUserId()
    {
        return HaveGameSave() ? GetSaveCloudUserId(LoadGameSave()) : 0; 
    }

    public static uint GetSaveCloudUserId(string playerSave)
    {
        var saveObject = new JSONObject(playerSave);
        int saveCloudUser = 0;
        saveObject.GetField(ref saveCloudUser, "csUID");   
        return (uint)saveCloudUser;
    }

    public static void DeleteSaveOnRegisterNewCloudAccount()
    {
        DeleteGameSave(false);
    }

    public static CloudSave_GameInterface.CompareSaveResult CompareSave(string save1, string save2)
    {
        var saveObj1 = new JSONObject(save1);
        var saveObj2 = new JSONObject(save2);
        
        int save1UserId = 0;
        int save1MaxMission = 0;
        uint save1Uid = 0;
        saveObj1.GetField(ref save1Uid, "uid");
        saveObj1.GetField(ref save1MaxMission, "mission");
        saveObj1.GetField(ref save1UserId, "csUID");   

        int save2UserId = 0;
        int save2MaxMission = 0;
        uint save2Uid = 0;
        saveObj2.GetField(ref save2Uid, "uid");
        saveObj2.GetField(ref save2MaxMission, "mission");
        saveObj2.GetField(ref save2UserId, "csUID");   

        if(save1UserId != 0 && save2UserId != 0 && save1UserId != save2UserId)
            return CloudSave_GameInterface.CompareSaveResult.INCOMPATIBLE; 

        if(save1Uid != 0 && save2Uid != 0 && save1Uid != save2Uid)
            return CloudSave_GameInterface.CompareSaveResult.INCOMPATIBLE;

        // 0 = Same
        // 1 = save 1 newer
        // 2 = save 2 newer
        // 3 = incompatible
        return save1MaxMission == save2MaxMission ? CloudSave_GameInterface.CompareSaveResult.SAME : 
            save1MaxMission > save2MaxMission ? CloudSave_GameInterface.CompareSaveResult.UP_TO_DATE :
            CloudSave_GameInterface.CompareSaveResult.OUT_OF_DATE;
    }

    public static string GetSavePreviewLabels()
    {
        string labels = string.Empty;
		labels += Trl.Get("tSaveStatsMission");
		labels += "\n" + Trl.Get("tSaveStatsUpgradePoints");
        return labels;
    }
    
    public static string GetSavePreview(string save)
    {
		int maxMission = 0;
		JSONObject saveObject = new JSONObject(save);
		saveObject.GetField(ref maxMission, "mission");
		int[] upgrades = new int[11];
		JSONObject pointsj = saveObject.GetField("upgrade_points");
		JSONObject upgrj = pointsj.GetField("upgrades");
        // for backward compatibility (missing upgrades in save)
		if ( upgrj && upgrj.type == JSONObject.Type.ARRAY ) 
			for ( var i = 0; i < upgrj.Count; i++)
		            upgrades[i] = (int)upgrj.list[i].i;

        string preview = string.Empty;
		preview += string.Empty + maxMission;
		preview += "\n" + PlayerUpgrade.GetSavePreview(maxMission, upgrades);
        return preview;
    }
};
