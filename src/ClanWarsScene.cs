/*
 * Sets up the clan wars scene. Awake creates a resolution changer for the main camera and sets the
 * singleton. Initialize subscribes to scene exit and clan chat, places the camera, hands the
 * manager's graph to the map, then initializes the HUD score and rewards and renders both team
 * banners. It stops before the map step when the map or graph is missing or their capture point
 * counts differ. A lost connection and online initialization both send the player to the city
 * scene when the online manager is not ready.
 */
using UnityEngine;

public partial class ClanWarsScene : MonoBehaviour {
    //**** singleton instance ******************************************************************************************
    public static ClanWarsScene Instance { get; private set; }
    //******************************************************************************************************************


    

    void Awake()
    {
        ScreenResolutionChanger _screenResolutionChanger = Instantiate(screenResolutionChanger);
        _screenResolutionChanger.Initialize(Camera.main, QualitySettingsConfigurator.Instance.resolutionMultiplier);
        Instance = this;
    }

    void OnEnable()
    {
        GameFSM.OnOnlineInitialized += GameFSM_OnOnlineInitialized;
        GFFOnlineManager.OnInternetConnectionLost += GFFOnlineManager_OnInternetConnectionLost;
    }

    void OnDisable()
    {
        GameFSM.OnOnlineInitialized -= GameFSM_OnOnlineInitialized;
        GFFOnlineManager.OnInternetConnectionLost -= GFFOnlineManager_OnInternetConnectionLost;
    }

    public void Initialize()
    {
        // The chat callback added below is removed in OnSceneExit, which this subscription
        // triggers.
        GameFSM.SceneExit += OnSceneExit;

        if (GFFOnlineManager.Instance != null)
        {
            GFFOnlineManager.Instance.AddClanChatCallback(OnReceiveClanMessage);
        }

        CameraBehaviour.Instance.Initialize(Blackboard.Instance.clanWarsMapCamPos);

        graph = ClanWarsManager.Instance.ClanWarGraph;

        if (clanWarsMap == null || graph == null)
            return;

        // ClanWarsMap.Initialize looks up visuals by each point's combat index, so a count
        // mismatch skips the map, HUD and banner setup entirely.
        if (clanWarsMap.visualCapturePoints.Length != graph.clanWarsCapturePoints.Length)
        {
            return;
        }

        clanWarsMap.Initialize(graph);

        ClanWarsHud.Instance.score.Initialize();
        ClanWarsHud.Instance.rewards.Initialize();

        RenderBanners();
    }

    void GFFOnlineManager_OnInternetConnectionLost()
    {
        TryToGoCityScene();
    }

    void GameFSM_OnOnlineInitialized()
    {
        TryToGoCityScene();
    }

    void TryToGoCityScene()
    {
        if (!GFFOnlineManager.Instance.IsReady())
        {
            GameFSM.Instance.GoToCityScene();
        }
    }

	void RenderBanners ()
	{
        string myTeamBase64 = string.Empty;
        string enemyTeamBase64 = string.Empty;

        if (ClanWarsManager.Instance == null)
            return;

		if (ClanWarsManager.Instance.EnemyTeam == null)
			return;
		myTeamBase64 = ClanWarsManager.Instance.MyTeam.bannerBase64;
		enemyTeamBase64 = ClanWarsManager.Instance.EnemyTeam.bannerBase64;
        // Both banners are captured together or not at all; one empty string skips both.
        if (string.IsNullOrEmpty(myTeamBase64) || string.IsNullOrEmpty(enemyTeamBase64))
        {
            return;
        }

        ClanWarsHud.Instance.yourBannerCapture.SetDataAndCapture(myTeamBase64);
        ClanWarsHud.Instance.enemyBannerCapture.SetDataAndCapture(enemyTeamBase64);
    }

    void OnSceneExit()
    {
        if (GFFOnlineManager.Instance != null)
        {
            GFFOnlineManager.Instance.RemoveClanChatCallback(OnReceiveClanMessage);
        }
    }

    void OnReceiveClanMessage(ClanMessage _message)
    {
        // Messages of any other subtype are ignored.
        if(_message.SubType == ClanMessage.MessageSubType.Kicked)
        {
            ClanWarsHud.Instance.OpenExitToCityWindows(ClanWarState.CalculateWarResults);
        }
    }
}
