// Stand-in for the maker's cloud-save library and its sign-in server (absent here): nobody ever
// signs in, so nothing is sent. In the cloud-save scene it hands straight back to the game.
using UnityEngine;

public class CloudSave_Controller : MonoBehaviour
{
    public static CloudSave_Controller Instance { get; private set; }

    public CloudSave_GameInterface game;

    void Awake()
    {
        if (Instance && Instance != this) { Destroy(gameObject); return; }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // No account can be signed in here: the cloud screens end at once, back in the game.
        game.BackToMainMenuScene();
    }

    public bool IsLoggingIn() { return false; }

    // With no account signed in there is no send to time and no deleted save to send.
    public static void ResetLastSendTime() { }
    public void TrySendDeletedSave() { }
}

public static class CloudSave_UserSession
{
    /// <summary>The account signed in; 0: nobody.</summary>
    public static uint logged_account_id { get { return 0; } }
}

public static class CloudSave_Config
{
    public static string cloudSaveSceneName = "CloudSave";
}

public class CloudSave_Checkbox : MonoBehaviour
{
    public bool isChecked;
}
