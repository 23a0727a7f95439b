/*
 * Shows a ranking window that fetches GameSparks leaderboard entries and fills a grid with cloned
 * row objects, with global, per-country and Facebook-friends tabs. Opening stores the event's two
 * leaderboard names and score sprite, then requests the global board. Each tab request destroys
 * previously created rows, hides the sign-in and error panels, highlights its tab and sends a
 * LeaderboardDataRequest. The isCleaning and isGettingLeaderBoard flags make a new request return
 * early while rows are being destroyed or a response is pending. Rows are built only if the window
 * is still open when the response arrives, and failed or empty responses show the error panel.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using System;
using Facebook.Unity;

public partial class GFFRankingWindow : GFFWindow
{
    /// <summary>
    /// Placed between the event's local leaderboard name and the country value, so name "EVT" and
    /// country "C" give the short code "EVT.COUNTRY.C".
    /// </summary>
    private static readonly string LOCAL_LEADERBOARD_SUFIX = ".COUNTRY.";

    protected override void OnEnable()
    {
        // The template row stays hidden; only the clones made in SetLeaderBoard are shown.
        row.gameObject.SetActive(false);

        base.OnEnable();
        // The same method groups are removed in OnDisable, so enabling the window again does not
        // stack duplicate handlers.
        facebookSignIn.OnClickEvent += OnFacebookButtonClicked;
        FacebookLogin.Instance.OnFacebookSignIn += OnFacebookSignIn;
        globalButton.OnClickEvent += OnGlobalButtonClicked;
        localButton.OnClickEvent += OnLocalButtonClicked;
        socialButton.OnClickEvent += OnSocialButtonClicked;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        facebookSignIn.OnClickEvent -= OnFacebookButtonClicked;
        FacebookLogin.Instance.OnFacebookSignIn -= OnFacebookSignIn;
        globalButton.OnClickEvent -= OnGlobalButtonClicked;
        localButton.OnClickEvent -= OnLocalButtonClicked;
        socialButton.OnClickEvent -= OnSocialButtonClicked;
    }

    /// <summary>
    /// Runs after a Facebook sign-in: removes the prompt and retries the friends board for the
    /// current event.
    /// </summary>
    public void OnFacebookSignIn()
    {
        HideFacebookSignIn();
        GetLeaderBoardSocial(multiplayerEventName);
    }

    public void OnGlobalButtonClicked(GameObject _target)
    {
        GetLeaderBoardGlobal(multiplayerEventName);
    }

     public void OnLocalButtonClicked(GameObject _target)
    {
        GetLeaderBoardLocal(multiplayerEventLocalName);
    }

    public void OnSocialButtonClicked(GameObject _target)
    {
        GetLeaderBoardSocial(multiplayerEventName);
    }

    /// <summary>
    /// Only a failed login is handled here, by making the sign-in button clickable again.
    /// </summary>
    public void OnFacebookButtonClicked(GameObject _source)
    {
        GameFSM.Instance.LoginWithFacebook((bool _logged) =>
        {
            if (!_logged)
            {
                facebookSignIn.interactable = true;
            }
        });
    }

    #region PUBLIC_METHODS

    /// <summary>
    /// Does the same setup as the single-argument overload; the detail window argument is not read.
    /// </summary>
    public void Open(MultiplayerEventDetailWindow _window, MultiplayerEvent _event)
    {
        base.Open();

        TintAllButtons();
        // These fields must be set before any tab handler runs, since the handlers pass them to
        // the leaderboard requests.
        multiplayerEventLocalName = _event.rankingLocalLeaderboard.leaderboardName;
        multiplayerEventName = _event.rankingLeaderboard.leaderboardName;
        rankingRowScoreImage = _event.scoreImage;

        GetLeaderBoardGlobal(multiplayerEventName);
        GameFSM.Instance.spectatorBanner = null;
        EventTracker.Instance.UIInteraction("OpenWindow", "Ranking", "GlobalLeaderBoard");
    }

    public void Open(MultiplayerEvent _event)
    {
        base.Open();

        TintAllButtons();
        
        multiplayerEventLocalName = _event.rankingLocalLeaderboard.leaderboardName;
        multiplayerEventName = _event.rankingLeaderboard.leaderboardName;
        rankingRowScoreImage = _event.scoreImage;
        
        GetLeaderBoardGlobal(multiplayerEventName);
        GameFSM.Instance.spectatorBanner = null;
        EventTracker.Instance.UIInteraction("OpenWindow", "Ranking", "GlobalLeaderBoard");
    }

    /// <summary>
    /// Rows created for the current board are destroyed after the base close runs.
    /// </summary>
    public override void Close(bool _withAnimation)
    {
        base.Close(_withAnimation);
        CleanGrid();
    }

    /// <summary>
    /// Shows the spinner and stops coroutines running on this component; it sends no request
    /// itself.
    /// </summary>
    public void LoadGrid(int _category)
    {
        ToggleLoading(true);
        StopAllCoroutines();
    }

    /// <summary>
    /// On true the spinner loop starts and the error text is cleared; on false the tween tagged
    /// with this window is killed and _error is localized through RebornLocalization and passed
    /// through ArabicFix.
    /// </summary>
    void ToggleLoading(bool _toggle, string _error = "")
    {
        loading.gameObject.SetActive(_toggle);

        if (_toggle)
        {
            PlayLoading();
            error.text = String.Empty;
        }
        else
        {
            DOTween.Kill(this, false);
            error.text = RebornLocalization.Get(_error);
            error.ArabicFix();
        }
    }

    /// <summary>
    /// Each pass flips the fill direction and calls itself on completion, so the spinner loops
    /// until DOTween.Kill(this) stops it. With fillClockwise now false, fillAmount jumps to 1 and
    /// eases out to 0 over 0.9 seconds; with it true, it jumps to 0 and eases in to 1.
    /// </summary>
    void PlayLoading()
    {
        loading.fillClockwise = !loading.fillClockwise;

        float _start = 0.0f;
        float _end = 1.0f;
        Ease _ease = Ease.OutCubic;

        if (loading.fillClockwise)
        {
            _start = 1.0f;
            _end = 0.0f;
            _ease = Ease.InCubic;
        }

        // Killing tweens with this id first keeps a single loop running even if PlayLoading is
        // called while a pass is still animating.
        DOTween.Kill(this, false);
        loading.fillAmount = _end;
        DOTween.To(() => loading.fillAmount, x => loading.fillAmount = x, _start, 0.9f).SetId(this).SetEase(_ease).OnComplete(PlayLoading);
    }

    public void CleanGrid()
    {
        int _cont;
        // While set, the tab requests return without doing anything.
        isCleaning = true;
        for (_cont = 0; _cont < garbage.Count; _cont++)
        {
            // Unity's Destroy removes the object at the end of the frame, not immediately.
            Destroy(garbage[_cont].gameObject);
        }

        isCleaning = false;
    }

    public void GetLeaderBoardGlobal(string _eventName)
    {
        // A click on any tab during a pending fetch is ignored rather than queued.
        if (!isCleaning && !isGettingLeaderBoard)
        {
            CleanGrid();
            HideFacebookSignIn();
            HideError();
        }
        else
        {
            return;
        }

        TintAllButtons();
        // All tabs were just set to the disabled sprite, so only the chosen tab shows as enabled.
        globalButton.GetComponent<Image>().overrideSprite = buttonEnableSprite;

        GetLeaderBoardByName(_eventName);
    }

    public void GetLeaderBoardLocal(string _eventName)
    {
        if (!isCleaning && !isGettingLeaderBoard)
        {
            CleanGrid();
            HideFacebookSignIn();
            HideError();
        }
        else
        {
            return;
        }

        TintAllButtons();
        localButton.GetComponent<Image>().overrideSprite = buttonEnableSprite;

        // The country is read from the save data once and cached in userCountry for later local
        // requests.
        if (userCountry == null)
        {
            userCountry = GameFSM.userSaveGame.GetUserInfo().GetCountry();
        }

        if (userCountry != null)
        {
            string leaderBoardName = string.Format("{0}{1}{2}", _eventName, LOCAL_LEADERBOARD_SUFIX, userCountry);
            GetLeaderBoardByName(leaderBoardName);
        }
        else
        {
            // With no saved country the online manager is asked; on error the panel is shown and
            // no leaderboard request is sent.
            GFFOnlineManager.Instance.GetPlayerCountry((country, responseCountry) =>
            {
                if (responseCountry.HasErrors)
                {
                    errorContent.SetActive(true);
                    return;
                }

                userCountry = country;

                string leaderBoardName = string.Format("{0}{1}{2}", _eventName, LOCAL_LEADERBOARD_SUFIX, userCountry);
                GetLeaderBoardByName(leaderBoardName);
            });
        }
    }

    public void GetLeaderBoardByName(string _name)
    {
        // Maps the short code through the quarantine lookup before sending.
        _name = GameSparksManager.GetQuarantineKeyIfRequired(_name);

        // Cleared again on each callback path: error, window closed mid-loop, and normal end.
        isGettingLeaderBoard = true;

        new LeaderboardDataRequest().SetLeaderboardShortCode(_name).SetEntryCount(numberOfUsersInLeaderBoards).Send((response) =>
        {
            if (response.HasErrors)
            {
                errorContent.SetActive(true);
                isGettingLeaderBoard = false;

                return;
            }

            // If the window was closed before the response arrived, no rows are built but the flag
            // is still cleared.
            if (IsOpened)
            {
                ToggleLoading(false);

                bool hasSetLeaderBoard = false;
                foreach (LeaderboardDataResponse._LeaderboardData _data in response.Data)
                {
                    if (!IsOpened)
                    {
                        isGettingLeaderBoard = false;
                        return;
                    }

                    hasSetLeaderBoard = true;
                    // Must run before SetLeaderBoard so the player's own entry is recognised when
                    // its row is created.
                    GetUserDataInLeaderBoard(_data);
                    SetLeaderBoard(_data, response, false, false, rankingRowScoreImage);
                }

                // A response with zero entries shows the error panel instead of an empty grid.
                if (!hasSetLeaderBoard)
                {
                    errorContent.SetActive(true);
                }
            }

            isGettingLeaderBoard = false;
        });
    }

    public void GetLeaderBoardSocial(string _eventName)
    {
        if (!isCleaning && !isGettingLeaderBoard)
        {
            CleanGrid();
            HideFacebookSignIn();
            HideError();
        }
        else
        {
            return;
        }

        TintAllButtons();
        socialButton.GetComponent<Image>().overrideSprite = buttonEnableSprite;

        // The flag is set only after the early-return check, so this request blocks further tab
        // clicks until its callback clears it.
        isGettingLeaderBoard = true;

        _eventName = GameSparksManager.GetQuarantineKeyIfRequired(_eventName);
            
        new LeaderboardDataRequest().SetLeaderboardShortCode(_eventName).SetEntryCount(numberOfUsersInLeaderBoards).SetSocial(true).Send((response) =>
        {
            if (response.HasErrors)
            {
                string _json = response.Errors.JSON.ToString();
                // A NOTSOCIAL error means no friends board is available; other errors just show
                // the error panel.
                if (_json.Contains("NOTSOCIAL"))
                {
                    bool _isFacebookLogged = false;

                    _isFacebookLogged = FB.IsLoggedIn;

                    if (_isFacebookLogged)
                    {
                        // userData only holds an entry if an earlier global or local load matched
                        // the player; it is then shown alone as a no-friends row.
                        if (userData != null)
                            SetLeaderBoard(userData, response, true, true, rankingRowScoreImage);
                        else
                            errorContent.SetActive(true);
                    }
                    else
                    {
                        // Without a Facebook session, the sign-in prompt appears when Facebook
                        // login is enabled, otherwise the coming-soon panel does.
                        if (GameFSM.Instance.enableFacebookLogin)
                        {
                            facebookContent.SetActive(true);
                        }
                        else
                        {
                            friendsCommingSoon.SetActive(true);
                        }
                    }
                }
                else
                {
                    errorContent.SetActive(true);
                }

                isGettingLeaderBoard = false;
                return;
            }

            if (IsOpened)
            {
                ToggleLoading(false);

                bool hasSetLeaderBoard = false;
                foreach (LeaderboardDataResponse._LeaderboardData _data in response.Data)
                {
                    if (!IsOpened)
                    {
                        isGettingLeaderBoard = false;
                        return;
                    }

                    GetUserDataInLeaderBoard(_data);
                    SetLeaderBoard(_data, response, true, false, rankingRowScoreImage);
                    hasSetLeaderBoard = true;
                }

                if (!hasSetLeaderBoard)
                {
                    errorContent.SetActive(true);
                }
            }

            isGettingLeaderBoard = false;
        });
    }

    /// <summary>
    /// The clone is placed under the template's parent so it joins the same layout. The highlight
    /// flag is true only when _data is the same object stored in userData, which
    /// GetUserDataInLeaderBoard sets for the player's entry just before.
    /// </summary>
    public void SetLeaderBoard(LeaderboardDataResponse._LeaderboardData _data, LeaderboardDataResponse _response, bool _social, bool _noFriends, Sprite _scoreImage)
    {
        GFFRankingRow _row = Instantiate(row);
        _row.gameObject.SetActive(true);

        _row.transform.SetParent(row.transform.parent, false);

        _row.SetInfoToInitialize(_data, _response, _social, _noFriends, userData == _data, _scoreImage);
        row.gameObject.SetActive(false);
        // Recorded so CleanGrid can destroy it when the tab changes or the window closes.
        garbage.Add(_row.gameObject);
    }

    /// <summary>
    /// On a match the entry reference is kept; otherwise userData keeps whatever it held before,
    /// possibly from an earlier board.
    /// </summary>
    public void GetUserDataInLeaderBoard(LeaderboardDataResponse._LeaderboardData _data)
    {
        string userId = GameFSM.userSaveGame.GetUserInfo().GetUserId(false);
        
        if (userId == _data.UserId)
        {
            userData = _data;
            return;
        }
    }

    public void HideFacebookSignIn()
    {
        facebookContent.SetActive(false);
        friendsCommingSoon.SetActive(false);
    }

    public void HideError()
    {
        errorContent.SetActive(false);
    }

    /// <summary>
    /// Gives every tab the disabled sprite; callers then enable the sprite of the selected one.
    /// </summary>
    public void TintAllButtons()
    {
        for (int _cont = 0; _cont < buttons.Length; _cont++)
        {
            buttons[_cont].GetComponent<Image>().overrideSprite = buttonDisableSprite;
        }
    }

    #endregion
}
