/*
 * Shows one clan's profile panel inside a clan window, in one of four modes: master of the
 * player's own clan, ordinary member of it, visitor, or clan-wars visitor. Initialize shows a
 * loading view and asks the server for either the player's own clan or a given clan by id. Its
 * callback picks a mode, and each mode fills the shared panel through SetClanInformation before
 * showing or hiding action buttons. Button handlers are attached in OnEnable and detached in
 * OnDisable, which also removes the clan chat callback added when the own clan loads.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ClanWindowMyClanContent : ClanWindowBaseContent
{
    /// <summary>
    /// Holds the rows cloned by InstantiateClanMembers; SetClanInformation destroys and clears them
    /// before building new ones, so refreshing the panel replaces rows instead of adding to them.
    /// </summary>
    private readonly List<GameObject> memberRows = new List<GameObject>();
    /// <summary>
    /// A null _clan loads the player's own clan; otherwise the clan is fetched again by its teamId.
    /// The loading view stays up until SetClanInformation turns the content on, or until a failed
    /// request shows the error view.
    /// </summary>
    public void Initialize(ClanWindow _mainWindow, bool _isSimplified, Clan _clan = null)
    {
		mainWindow = _mainWindow;
        isSimplified = _isSimplified;
        clanData = _clan;

        loading.SetActive(true);
        content.SetActive(false);
        errorMode.SetActive(false);

        if(clanData == null)
        {
            Clan.GetMyClan(delegate(bool _succes) 
            { 
                // Unity's overloaded equality makes a destroyed component compare equal to null,
                // so a reply that arrives after the panel is gone is ignored.
                if(this == null) return;

                if (_succes)
                {
                    // If the request succeeds but Clan.HasClan is false, neither branch runs and
                    // the loading view stays shown.
                    if (Clan.HasClan)
                    {
                        // The chat callback is only registered for the player's own clan.
                        // OnDisable removes it.
                        GFFOnlineManager.Instance.AddClanChatCallback(OnReceiveClanMessage);

                        if (Clan.CurrentMember.role == ClanRole.ClanMaster)
                        {
                            MasterMode();
                        }
                        else
                        {
                            GeneralUserMode();
                        }
                    }
                }
                else
                {
                    loading.SetActive(false);
                    errorMode.SetActive(true);
                }
                });
        }
        else
        {
            Clan.GetClanByID(_clan.teamId, delegate(List<Clan> _clans, bool _succed) 
            {
                if(this == null) return;

                if(_succed)
                {
                    // Only the first clan in the returned list is shown.
                    VisitorsMode(_clans[0]);
                }
                else
                {
                    loading.SetActive(false);
                    errorMode.SetActive(true);
                }
            });    
        }
    }

    /// <summary>
    /// These subscriptions are mirrored one for one in OnDisable, so disabling and enabling the
    /// panel does not attach a handler twice.
    /// </summary>
    public void OnEnable()
    {
        editClanButton.OnClickEvent += OnEditButtonClicked;
        visitorBackButton.OnClickEvent += OnVisitorsBackClicked;
        leaveButton.OnClickEvent += OnLeaveButtonClicked;
        shareButton.OnClickEvent += OnShareButtonClicked;
        retryButton.OnClickEvent += OnRetryButtonClicked;
        goToRankingButton.OnClickEvent += OnGoToRankingButtonClicked;
        bannerButtonTooltip.OnClickEvent += OnClickBannerTooltip;
        fameButtonTooltip.OnClickEvent += OnClickFameTooltipButton;
        clanWarsPreviousResult.OnClickEvent += OnClickClanWarsPreviousResultButton;
    }

    public void OnDisable()
    {
        leaveButton.OnClickEvent -= OnLeaveButtonClicked;
        editClanButton.OnClickEvent -= OnEditButtonClicked;
        visitorBackButton.OnClickEvent -= OnVisitorsBackClicked;
        shareButton.OnClickEvent -= OnShareButtonClicked;
        retryButton.OnClickEvent -= OnRetryButtonClicked;
        goToRankingButton.OnClickEvent -= OnGoToRankingButtonClicked;
        bannerButtonTooltip.OnClickEvent -= OnClickBannerTooltip;
        fameButtonTooltip.OnClickEvent -= OnClickFameTooltipButton;
        clanWarsPreviousResult.OnClickEvent -= OnClickClanWarsPreviousResultButton;

        // The manager instance can already be gone during teardown, so the callback is only
        // removed when it still exists.
        if(GFFOnlineManager.Instance != null) 
        {
            GFFOnlineManager.Instance.RemoveClanChatCallback(OnReceiveClanMessage);
        }
    }

    /// <summary>
    /// _isMember only controls the share button. With a null _clan, the content is still turned on
    /// and loading hidden, and the fields keep whatever text they had.
    /// </summary>
    public void SetClanInformation(Clan _clan, bool _isMember)
    {
        if(_clan != null)
        {
            if(_isMember)
            {
                shareButton.gameObject.SetActive(true);
            }
            else
            {
                shareButton.gameObject.SetActive(false);
            }

            clanData = _clan;

            clanName.text = _clan.teamName;
            clanName.ArabicFix();

            flag.RefreshContent(_clan.bannerBase64);

            // A minFame of zero or below is shown as "0".
            if(_clan.minFame > 0)
			{
				clanMinimumFame.text = _clan.minFame.ToString();
			}
			else
			{
				clanMinimumFame.text = "0";
			}

            if(_clan.isOpen)
            {

                typeOfJoin.text = RebornLocalization.Get(CLAN_PERSMISSION_ANYONE);
            }
            else
            {
                typeOfJoin.text = RebornLocalization.Get(CLAN_PERSMISSION_REQUEST);
            }

            typeOfJoin.ArabicFix();

            // Rows are created only for a non-empty list; rows from an earlier call are removed
            // first.
            foreach (var row in memberRows) Destroy(row);
            memberRows.Clear();
            // Members are cloned from the template, so an empty or null list leaves no rows.
            if(_clan.members != null && _clan.members.Count > 0)
            {
                InstantiateClanMembers(_clan.members);
            }

            // The member count is shown against a fixed 50; for example, 12 members shows "12 /
            // 50".
            clanMembers.text = string.Format("{0} / {1}", _clan.members != null ? _clan.members.Count : 0,  50);

            clanDesc.text = _clan.description;
            clanDesc.ArabicFix();

            clanId.text = string.Format("#{0}", _clan.teamId);

            language.text = _clan.language;
            language.ArabicFix();

            clanSuperFame.text = _clan.totalPrestige.ToString();

            clanCurrentFame.text = _clan.totalFame.ToString();
            clanBattleWins.text = _clan.clanBattlesWins.ToString();

            // A total fame of zero or below shows "-". The war-fame color is only applied when
            // both total fame and war fame are positive.
            if(_clan.totalFame > 0)
            {
                if (_clan.clanWarFame > 0)
                {
                    clanCurrentFame.color = clanWithWarFameColor;
                }
            }
            else
            {
                clanCurrentFame.text = "-";
            }           

            // The banner is also stored on the shared GameFSM instance, so it outlives this panel.
            GameFSM.Instance.spectatorBanner = _clan.bannerBase64;

            flag.ConfigureXpBar(Clan.CalculateLevel(_clan.xp), _clan.xp);

            // The join button is told whether the player already belongs to a clan.
            joinButton.Initialize(_clan, Clan.Current != null,"", mainWindow);
        }

        content.SetActive(true);
        loading.SetActive(false);
    }

    void InstantiateClanMembers(List<ClanMember> members)
    {
        // The comparer sorts by fame, highest first, and changes the clan's own list in place. For
        // example, fames 120 and 300 end up in the order 300, 120.
        members.Sort((x, y) => y.fame - x.fame);

		// The template is switched on so that its clones start active. It is hidden again after
		// the loop so that only the clones show.
		clanMemberTemplate.gameObject.SetActive(true);

		for (int i = 0; i < members.Count; i++)
		{
			var instance = Instantiate(clanMemberTemplate, clanMemberTemplate.transform.parent);
			instance.transform.localScale = Vector3.one;
			instance.transform.localPosition = Vector3.one;
			memberRows.Add(instance.gameObject);

			// Ranks are 1-based and follow the sorted order.
			instance.Initiliaze(i + 1, members[i], mainWindow, clanData);
		}

        clanMemberTemplate.gameObject.SetActive(false);
    }

    /// <summary>
    /// A simplified window hides the back and join buttons. All member-only actions are hidden in
    /// either case.
    /// </summary>
    public void VisitorsMode(Clan _clan)
    {
        SetClanInformation(_clan, false);

        if (!isSimplified)
        {
            visitorBackButton.gameObject.SetActive(true);
            joinButton.gameObject.SetActive(true);
        }
        else
        {
            visitorBackButton.gameObject.SetActive(false);
            joinButton.gameObject.SetActive(false);
        }
        
        leaveButton.gameObject.SetActive(false);
        editClanButton.gameObject.SetActive(false);
        goToRankingButton.gameObject.SetActive(false);
        clanWarsPreviousResult.gameObject.SetActive(false);
    }

    /// <summary>
    /// Differs from GeneralUserMode only in showing the edit button. The previous-results button is
    /// disabled when no earlier clan wars exist, and nothing here sets it back to interactable.
    /// </summary>
    public void MasterMode()
    {
        SetClanInformation(Clan.Current, true);

        clanWarsPreviousResult.gameObject.SetActive(true);
        if (!ClanWarsManager.Instance.HasPreviousClanWars())
        {
            clanWarsPreviousResult.interactable = false;
        }
        
        joinButton.gameObject.SetActive(false);
        visitorBackButton.gameObject.SetActive(false);
        leaveButton.gameObject.SetActive(true);
        editClanButton.gameObject.SetActive(true);
        goToRankingButton.gameObject.SetActive(true);
    }

    public void GeneralUserMode()
    {
        SetClanInformation(Clan.Current, true);

        editClanButton.gameObject.SetActive(false);
        joinButton.gameObject.SetActive(false);
        visitorBackButton.gameObject.SetActive(false);
        leaveButton.gameObject.SetActive(true);
        goToRankingButton.gameObject.SetActive(true);
        clanWarsPreviousResult.gameObject.SetActive(true);
        if (!ClanWarsManager.Instance.HasPreviousClanWars())
        {
            clanWarsPreviousResult.interactable = false;
        }
    }

    /// <summary>
    /// Like VisitorsMode, but every action button is hidden, whatever isSimplified is set to.
    /// </summary>
    public void ClanWarsVisitorMode(Clan _clan)
    {
        SetClanInformation(_clan, false);

        visitorBackButton.gameObject.SetActive(false);
        editClanButton.gameObject.SetActive(false);
        joinButton.gameObject.SetActive(false);
        leaveButton.gameObject.SetActive(false);
        goToRankingButton.gameObject.SetActive(false);
        clanWarsPreviousResult.gameObject.SetActive(false);
    }

    #region Click Callbacks

    void OnShareButtonClicked(GameObject _source)
    {
        if(clanData != null)
        {
            // The shared text is the localized JOIN_MY_CLAN line followed by "#" and the clan id
            // on a new line.
            string _clanID = string.Format("#{0}", clanData.teamId);
				string _gameTitle = "Gladiator Heroes";
				string _messageContent = string.Format("{0}\n{1}", RebornLocalization.Get("JOIN_MY_CLAN"), _clanID);
				string _resourceToShare = "";
				string _url = "";

				// Sharing only happens on iPhone or Android, and only if a NativeShare object
				// exists in the scene; otherwise the click does nothing.
				if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
				{
					//we call the native plugin
				NativeShare _ns = FindObjectOfType<NativeShare>();
					if (_ns != null)
					{
						_ns.Share(_messageContent, _url, _resourceToShare, _gameTitle);
					}
				}
        }
    }
    
    void OnJoinButtonClicked(GameObject _source)
    {
        if(clanData != null)
        {
            // On success, the window reloads the player's clan and switches to the my-clan tab. On
            // failure, the returned error string is used as a localization key.
            Clan.JoinClan(clanData, delegate (bool _success, string errors)
            {
                if (this == null) return;

                if (_success)
                {
                    mainWindow.GetMyClanAndOpenMyClanTab();
                }
                else
                {
                    ErrorMessageManager.Instance.ShowError(RebornLocalization.Get(errors));
                }
            });
        }
    }

    void OnEditButtonClicked(GameObject _source)
    {
        mainWindow.EditState();
    }

    void OnLeaveButtonClicked(GameObject _source)
    {
        // Leaving happens only after the player confirms. The question names the current clan.
        CityHud.Instance.confirmationWindow.Open(OnLeaveConfirmed, "", RebornLocalization.Get("_CLAN_WINDOW_LEAVE_QUESTION", Clan.Current.teamName));
    }

    void OnLeaveConfirmed(bool _answer)
    {
        // A negative answer closes the dialog without any other effect.
        if(_answer)
        {
            mainWindow.LeaveClan();
        }
    }

    void OnVisitorsBackClicked(GameObject _source)
    {
        mainWindow.FinClanState();
    }

    /// <summary>
    /// A retry repeats the lookup that failed: by id if a clan was given, otherwise for the
    /// player's own clan. It always passes false for _isSimplified.
    /// </summary>
    void OnRetryButtonClicked(GameObject _source)
    {
        if(clanData != null)
        {
            Initialize(mainWindow, false, clanData);
        }
        else
        {
            Initialize(mainWindow, false);
        }
    }

    void OnReceiveClanMessage(ClanMessage _message)
    {
        // Any clan message with a subtype other than None makes the window rebuild its my-clan
        // state.
        if (_message.SubType != ClanMessage.MessageSubType.None)
        {
            mainWindow.MyClanState();
        }        
    }

    void OnGoToRankingButtonClicked(GameObject _source)
    {
        // The clan window is closed before the ranking window opens.
        mainWindow.Close();
        CityHud.Instance.clanRankingWindow.Open();
    }

    void OnClickFameTooltipButton(GameObject _source)
    { 
        // The tooltip prefers the clan shown in this panel and falls back to the player's current
        // clan.
        if(clanData != null)
        {
            clanFameTooltip.Initialize(clanData);
        }
        else
        {
            clanFameTooltip.Initialize(Clan.Current);
        }
        

    }

    /// <summary>
    /// Uses the same clan choice as the fame tooltip.
    /// </summary>
    void OnClickBannerTooltip(GameObject _source)
    {
        if (clanData != null)
        {
            clanLevelTooltip.Initialize(clanData);
        }
        else
        {
            clanLevelTooltip.Initialize(Clan.Current);
        }
    }

    void OnClickClanWarsPreviousResultButton(GameObject _source)
    {
        // The clan window is closed before the past clan wars window opens.
        mainWindow.Close();
        CityHud.Instance.pastClanWarInfoWindow.Open();
    }
    #endregion
}
