/*
 * Keeps a login button's interactability and label in line with the Facebook SDK state.
 * CheckStatus sets the state directly on enable and on resume. After that, Update polls the SDK
 * each frame to move between not initialized, not logged and logged. ChangeStatus applies button
 * changes only when the state actually differs. While the component is enabled it also listens for
 * language changes so it can reload the label text.
 */
using Facebook.Unity;
using UnityEngine;

public partial class FacebookLoginButtonHelper : MonoBehaviour
{
    private static string SETTINGS_LOGIN_KEY;

    private static string FACEBOOK_BUTTON_DISABLED_KEY;

    private void OnEnable()
    {
        this.CheckStatus();
        LocalizationManager.getInstance().onLanguageChanged += new LocalizationManager.LanguageChangedHandler(this.OnLanguageChanged);
    }

    private void OnDisable()
    {
        LocalizationManager.getInstance().onLanguageChanged -= new LocalizationManager.LanguageChangedHandler(this.OnLanguageChanged);
    }

    private void OnApplicationPause(bool _paused)
    {
        if (!_paused)
        {
            this.CheckStatus();
        }
    }

    private void Update()
    {
        // DISABLED has no branch here, so once login is turned off only CheckStatus can leave that
        // state.
        if (this.status == Status.NOT_INITIALIZED)
        {
            if (FB.IsInitialized)
            {
                this.ChangeStatus(Status.NOT_LOGGED);
            }
        }
        else if (this.status == Status.NOT_LOGGED)
        {
            if (FB.IsLoggedIn)
            {
                this.ChangeStatus(Status.LOGGED);
            }
        }
        else if (this.status == Status.LOGGED && !FB.IsLoggedIn)
        {
            this.ChangeStatus(Status.NOT_LOGGED);
        }
    }

    private void CheckStatus()
    {
        // The game-wide switch takes precedence over the SDK state, so disabled login shows the
        // login label on a non-interactive button.
        if (!GameFSM.Instance.enableFacebookLogin)
        {
            this.ChangeStatus(Status.DISABLED);
        }
        else if (!FB.IsInitialized)
        {
            this.ChangeStatus(Status.NOT_INITIALIZED);
        }
        else if (FB.IsInitialized && !FB.IsLoggedIn)
        {
            this.ChangeStatus(Status.NOT_LOGGED);
        }
        else if (FB.IsInitialized && FB.IsLoggedIn)
        {
            this.ChangeStatus(Status.LOGGED);
        }
    }

    private void ChangeStatus(Status _newStatus)
    {
        // Equal states are skipped, so the label is only rewritten on a real transition.
        if (this.status != _newStatus)
        {
            switch (_newStatus)
            {
                case Status.NOT_INITIALIZED:
                    this.loginButton.interactable = false;
                    this.loginButtonText.text = RebornLocalization.Get(SETTINGS_LOGIN_KEY);
                    this.loginButtonText.ArabicFix();
                    break;
                case Status.NOT_LOGGED:
                    this.loginButton.interactable = true;
                    this.loginButtonText.text = RebornLocalization.Get(SETTINGS_LOGIN_KEY);
                    this.loginButtonText.ArabicFix();
                    break;
                case Status.LOGGED:
                    // Once logged in, the button is locked and shows the other key's text instead
                    // of the login text.
                    this.loginButton.interactable = false;
                    this.loginButtonText.text = RebornLocalization.Get(FACEBOOK_BUTTON_DISABLED_KEY);
                    this.loginButtonText.ArabicFix();
                    break;
                case Status.DISABLED:
                    this.loginButton.interactable = false;
                    this.loginButtonText.text = RebornLocalization.Get(FacebookLoginButtonHelper.SETTINGS_LOGIN_KEY);
                    this.loginButtonText.ArabicFix();
                    break;
            }
            this.status = _newStatus;
        }
    }

    private void OnLanguageChanged()
    {
        Status currentStatus = this.status;
        // Because ChangeStatus ignores a request for the current state, stepping through
        // NOT_INITIALIZED first forces the label to reload in the new language when the saved
        // state is applied again.
        this.ChangeStatus(Status.NOT_INITIALIZED);
        this.ChangeStatus(currentStatus);
    }

    static FacebookLoginButtonHelper()
    {
        FacebookLoginButtonHelper.SETTINGS_LOGIN_KEY = "SETTINGS_LOGIN";
        FacebookLoginButtonHelper.FACEBOOK_BUTTON_DISABLED_KEY = "FACEBOOK_BUTTON_DISABLED";
    }
}
