using UnityEngine;

/// <summary>
/// The developer menu of the DeveloperScene. Its static switches override GameFSM's release
/// defaults while the menu is enabled: it is on for a run that starts in its scene.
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
    /// <summary>The panel listing the heroes; a hero's card opens the fighter window.</summary>
    public DeveloperHeroesPanel heroesPanel;
    public FighterDeveloperInfo fighterDeveloperInfoPrefab;
    /// <summary>Where the rows of the player's fighters go, one FighterDeveloperInfo each.</summary>
    public Transform fighterDeveloperInfosParent;

    void Awake()
    {
        instance = this;
        DeveloperMenuEnabled = true;
        GameFSM.onUserDataLoaded += OnUserDataLoaded;
    }

    void OnDestroy()
    {
        GameFSM.onUserDataLoaded -= OnUserDataLoaded;
        if (instance == this)
            instance = null;
    }

    /// <summary>The developer scene's state has the saved game loaded: the menu lists its fighters.</summary>
    void OnUserDataLoaded(UserInfo _user)
    {
        RefreshFightersInfos();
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
            info.name = fighter.name;
            info.Initialize(fighter, this);
        }
    }

    public void ToCity()
    {
        ConfigureGameFSMBeforeExitting();
        GameFSM.Instance.GoToCityScene();
    }
}
