// Stand-in for the maker's cloud-save library and its sign-in server (absent here): nobody ever
// signs in, so nothing is sent. The controller outlives scene loads and is made on first use; in
// the cloud-save scene, which hands it the game's side, it hands straight back to the game.
using UnityEngine;

public class CloudSave_Controller : MonoBehaviour
{
    static CloudSave_Controller instance;

    public CloudSave_GameInterface game;

    public static CloudSave_Controller Instance
    {
        get
        {
            if (!instance) new GameObject("CloudSave_Controller").AddComponent<CloudSave_Controller>();
            return instance;
        }
    }

    void Awake()
    {
        if (instance && instance != this)
        {
            instance.game = game;
            Destroy(gameObject);
            instance.HandBack();
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start() { HandBack(); }

    // No account can be signed in here: the cloud screens end at once, back in the game.
    void HandBack()
    {
        if (game) game.BackToMainMenuScene();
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
    /// <summary>The object and the message that a click on the checkbox tells, after it flips.</summary>
    public GameObject target;
    public string function;

    void Click()
    {
        isChecked = !isChecked;
        if (target) target.SendMessage(function);
    }
}
