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

    public FighterDeveloperWindow fighterDeveloperWindow;
    /// <summary>The panel listing the player's fighters, one FighterDeveloperInfo row each.</summary>
    public GFFWindow heroesPanel;
    public FighterDeveloperInfo fighterDeveloperInfoPrefab;
    public Transform fighterDeveloperInfosParent;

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

    /// <summary>Rebuilds the fighters' rows from the saved game's fighters.</summary>
    public void RefreshFightersInfos()
    {
        foreach (FighterDeveloperInfo info in fighterDeveloperInfosParent.GetComponentsInChildren<FighterDeveloperInfo>(true))
            Destroy(info.gameObject);

        foreach (FighterData fighter in GameFSM.gameData.fighters)
        {
            FighterDeveloperInfo info = Instantiate(fighterDeveloperInfoPrefab, fighterDeveloperInfosParent);
            info.Initialize(fighter, this);
        }
    }

    public void ToCity()
    {
        ConfigureGameFSMBeforeExitting();
        GameFSM.Instance.GoToCityScene();
    }
}
