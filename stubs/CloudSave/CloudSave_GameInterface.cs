// Stand-in for the maker's cloud-save library (absent here): the game's side of it, which the
// game's CloudSave_Game fills in and the library calls.
using UnityEngine;

public abstract class CloudSave_GameInterface : MonoBehaviour
{
    public enum SoundType { OK, Error }

    /// <summary>How a first save stands against a second one.</summary>
    public enum CompareSaveResult { SAME, UP_TO_DATE, OUT_OF_DATE, INCOMPATIBLE }

    public abstract string GetTextsLanguageID();
    public abstract string GetGameID();
    public abstract string GetGameVersion();
    public abstract void BackToMainMenuScene();
    public abstract string GetSaveName();
    public abstract GameObject GetCloudStatusLineObject();
    public abstract bool CanSendChangedLocalSaveInCurrentLevel();
    public abstract bool ShowCloudSavesConflictMessageBox();
    public abstract void PlaySound(SoundType sndType);
    public abstract void OnShowCloudScreens();
    public abstract bool IsShowImportFromOldCloudButton();
    public abstract void OnImportFromOldCloud();
    public abstract bool IsShowFirstTimeLoginImportOldCloudMessage();
    public abstract uint GetSaveCloudUserId();
    public abstract string ExportGameSave();
    public abstract void ImportGameSave(string cloudSave);
    public abstract void DeleteLocalSaveOnRegister();
    public abstract string GetSavePreviewLabels();
    public abstract string GetSavePreview(string save);
    public abstract CompareSaveResult CompareSave(string save1, string save2);
}
