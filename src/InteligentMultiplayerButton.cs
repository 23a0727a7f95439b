using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// MU3D - This logic will make the multiplayer button reflect whether the online services are ready.
/// </summary>
public class InteligentMultiplayerButton : MonoBehaviour
{
    [SerializeField]
    private RebornButton mpButton;

    [SerializeField]
    private GameObject connectionProblemIcon;

    private static readonly string MP_BUTTON_CONNECTION_ERROR_KEY = "MP_BUTTON_CONNECTION_ERROR";

    [SerializeField]
    private Material disabledMaterial;

    private bool available = false;

    /// <summary>
    /// Refresh this instance.
    /// </summary>
    private void Refresh()
    {
        // Returning here leaves the button state untouched, keeping the initial unavailable look
        // until a later event finds the manager.
        if (GFFOnlineManager.Instance == null)
        {
            return;
        }

        available = GFFOnlineManager.Instance.IsReady();

        if (available)
        {
            if (mpButton != null)
            {
                // Setting the material to null lets the graphic fall back to its default material,
                // which undoes the disabled look.
                mpButton.Button.targetGraphic.material = null;
            }

            // connectionProblemIcon has no null check, unlike mpButton, so it must be assigned or
            // every refresh throws.
            connectionProblemIcon.SetActive(false);
        }
        else
        {
            if (mpButton != null)
            {
                mpButton.Button.targetGraphic.material = disabledMaterial;
            }

            connectionProblemIcon.SetActive(true);
        }
    }

    /// <summary>
    /// Raises the enable event.
    /// </summary>
    private void OnEnable()
    {
        if (mpButton != null)
        {
            mpButton.OnClickEvent += MpButton_OnClickEvent;
        }
    }

    /// <summary>
    /// Raises the disable event.
    /// </summary>
    private void OnDisable()
    {
        if (mpButton != null)
        {
            mpButton.OnClickEvent -= MpButton_OnClickEvent;
        }
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        // Awake runs before OnEnable, so this lookup replaces the serialized reference before the
        // click handler is subscribed; without a RebornButton on this object, clicks are never
        // wired up.
        mpButton = GetComponent<RebornButton>();

        // These are static events, so the matching removals in OnDestroy are needed to stop a
        // destroyed button from being refreshed.
        GameFSM.SceneInitialized += GameFSM_SceneInitialized;
        GameFSM.OnOnlineInitialized += GameFSM_OnOnlineInitialized;

        GFFOnlineManager.OnInternetConnectionLost += InternetConnectionChange;
        GFFOnlineManager.OnAuthenticated += GFFOnlineManager_OnAuthenticated;
        GFFOnlineManager.OnAvailable += GFFOnlineManager_OnAvailable;
        ClanWarsManager.OnStateChange += ClanWarsManager_OnStateChange;
    }

    /// <summary>
    /// The clan war states themselves are ignored; any state change only triggers a recheck.
    /// </summary>
    private void ClanWarsManager_OnStateChange(ClanWarState _oldState, ClanWarState _newState)
    {
        Refresh();
    }

    /// <summary>
    /// We want to wait for the scene to intialize then do our initial refresh.
    /// </summary>
    /// <param name="_userInfo"></param>
    private void GameFSM_SceneInitialized(UserInfo _userInfo)
    {
        Refresh();
    }

    private void GameFSM_OnOnlineInitialized()
    {
        Refresh();
    }

    /// <summary>
    /// When the internet connection changes lets refresh.
    /// </summary>
    private void InternetConnectionChange()
    {
        Refresh();
    }

    /// <summary>
    /// GFFs the online manager_ on authenticated.
    /// </summary>
    /// <param name="_userId">User identifier.</param>
    private void GFFOnlineManager_OnAuthenticated(string _userId)
    {
        Refresh();
    }

    /// <summary>
    /// GFFs the online manager_ on available.
    /// </summary>
    /// <param name="_available">If set to <c>true</c> available.</param>
    private void GFFOnlineManager_OnAvailable(bool _available)
    {
        Refresh();
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    private void OnDestroy()
    {
        // Must mirror every subscription made in Awake.
        GameFSM.SceneInitialized -= GameFSM_SceneInitialized;
        GameFSM.OnOnlineInitialized -= GameFSM_OnOnlineInitialized;
        GFFOnlineManager.OnInternetConnectionLost -= InternetConnectionChange;

        GFFOnlineManager.OnAuthenticated -= GFFOnlineManager_OnAuthenticated;
        GFFOnlineManager.OnAvailable -= GFFOnlineManager_OnAvailable;

        ClanWarsManager.OnStateChange -= ClanWarsManager_OnStateChange;
    }


    /// <summary>
    /// We dont want to show the multiplayer window if the online services are not ready.
    /// </summary>
    /// <param name="_source"></param>
    private void MpButton_OnClickEvent(GameObject _source)
    {
        // Uses the value cached by the last Refresh rather than asking the manager again, so it
        // starts false and stays false until some refresh event has fired.
        if (available)
        {
            CityHud.Instance.multiplayerEventsWindow.Open();
        }
        else
        {
            // The second argument passes true to ShowError.
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get(MP_BUTTON_CONNECTION_ERROR_KEY), true);
        }
    }

    /// <summary>
    /// Go to the clan wars info panel.
    /// </summary>
    /// <param name="_source"></param>
    private void GoToClanWarsButton_OnClickEvent(GameObject _source)
    {
        CityHud.Instance.clanWarInfoWindow.Open();
    }
}
