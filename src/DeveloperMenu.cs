using UnityEngine;

/// <summary>
/// The developer menu of the DeveloperScene. Its static switches override GameFSM's release
/// defaults while the menu is enabled (it is off unless a developer build turns it on).
/// </summary>
public class DeveloperMenu : MonoBehaviour
{
    public static DeveloperMenu instance;

    public static bool DeveloperMenuEnabled;
    public static bool SaveGameEnabled = true;
    public static bool TutorialEnabled = true;
    public static bool GodModeEnabled;
    public static bool VideoMode;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    /// <summary>Hands the menu's switches to GameFSM before the menu's scene is left.</summary>
    public void ConfigureGameFSMBeforeExitting()
    {
        GameFSM.Instance.EnableSaveGame = SaveGameEnabled;
        GameFSM.Instance.enableTutorial = TutorialEnabled;
    }

    public void ToCity()
    {
        ConfigureGameFSMBeforeExitting();
        GameFSM.Instance.GoToCityScene();
    }
}
