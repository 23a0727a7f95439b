/*
 * Chooses a join state for one clan entry from the user's membership, the clan's open flag, its
 * fame minimum and any pending request, and labels and colors the button to match. On click it
 * dispatches by state: it joins or requests via Clan.JoinClan, shows an error, or opens the user's
 * own clan tab. A successful reply either refreshes the user's clan or marks the request pending
 * and redraws.
 */
using GameSparks.Api.Requests;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanJoinButton : MonoBehaviour
{

    public void OnEnable ()
    {
        joinButton.OnClickEvent += this.OnClickJoinButton;
    }
    public void OnDisable ()
    {
        joinButton.OnClickEvent -= this.OnClickJoinButton;
    }

    /// <summary>
    /// isPlayerClan is set when the user's clan id matches this clan's teamId.
    /// </summary>
    public void Initialize (Clan _clan, bool _userHasClan,string _userClanId,ClanWindow _mainWindow)
    {
        clanData = _clan;
        if(_userClanId == clanData.teamId){
            isPlayerClan = true;
        }
        mainWindow = _mainWindow;
        SetupJoinButton(clanData,_userHasClan,isPlayerClan);
    }

    /// <summary>
    /// If the user already has a clan, only own-clan and has-clan states are possible. Otherwise
    /// later checks override earlier ones: join or request, then missing fame, then pending. For
    /// example, an open clan with minFame 500 and user fame 300 ends as NOTREQUIREMENTS with the
    /// join label.
    /// </summary>
    public void SetupJoinButton (Clan clan,bool _userHasClan,bool _isPlayerClan)
    {
        if (_userHasClan)
        {
            if(isPlayerClan){
                joinButtonText.SetKey(RebornLocalization.Get("_CLAN_VIEW_MYCLAN_KEY"));
                joinButton.GetComponent<Image>().color = sendRequestColor;
                joinState = joinButtonStates.YOURCLAN;
            }else{
                joinButtonText.SetKey(clan.isOpen?"_CLAN_JOIN_BUTTON":"_CLAN_SEND_REQUEST_BUTTON");
                joinButton.GetComponent<Image>().color = notMinimumRequiremtsColor;
                joinState = joinButtonStates.HASCLAN;
            }
            return;
        }

        joinButtonText.SetKey(clan.isOpen?"_CLAN_JOIN_BUTTON":"_CLAN_SEND_REQUEST_BUTTON");
        joinButton.GetComponent<Image>().color = clan.isOpen ? joinColor : sendRequestColor;
        joinState = clan.isOpen ? joinButtonStates.JOIN : joinButtonStates.SENDREQUEST;

        // A minFame of 0 turns the fame check off.
        if (clan.minFame > 0 && clan.minFame > GameFSM.userSaveGame.GetUserInfo().GetFame(false))
        {
            joinButton.GetComponent<Image>().color = notMinimumRequiremtsColor;
            joinState = joinButtonStates.NOTREQUIREMENTS;
        }

        if (clan.joinRequestPending)
        {
            joinButtonText.SetKey("_CLAN_PENDING");
            joinButton.GetComponent<Image>().color = pendingColor;
            joinState = joinButtonStates.PENDING;
        }
    }

    public void  OnClickJoinButton (GameObject _souce)
    {
        // JOIN and SENDREQUEST both call JoinClan; the other states only show a message or open
        // the user's own clan tab.
        switch(joinState){
            case joinButtonStates.JOIN:      
                Clan.JoinClan(clanData, OnJoinButtonClickCallBack);
                break;

            case joinButtonStates.SENDREQUEST:
                Clan.JoinClan(clanData, OnJoinButtonClickCallBack);
                break;
            case joinButtonStates.NOTREQUIREMENTS:
                ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("_CLAN_NOT_REQUIREMENTS_ERROR"), true);
                break;
            case joinButtonStates.PENDING:
                ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("_CLAN_PENDING_ERROR"), true);
                break;
            case joinButtonStates.YOURCLAN:
                mainWindow.GetMyClanAndOpenMyClanTab(null);
                break;
            case joinButtonStates.HASCLAN:
                ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("_CLAN_MAX_MEMBERSHIP_ERROR"), true);
                break;
            default:
                break;
        }
        // The pending flag is cleared after every click, whatever the state; a successful request
        // to a closed clan sets it true again in the callback.
        clanData.joinRequestPending = false;
    }

    private void OnJoinButtonClickCallBack (bool _success, string _error)
    {
        // Unity's == reports a destroyed component as null, so a reply that arrives after this
        // button is gone is dropped.
        if(this == null)
             return;
        
        if (_success)
        {
            // For an open clan, the user's clan is fetched and its tab opened; clan wars are
            // initialized only if that fetch succeeds.
            if (clanData.isOpen)
            {
                clanData.joinRequestPending = false;
                mainWindow.GetMyClanAndOpenMyClanTab(delegate(bool _getMyClanSuccess)
                {
                    if (_getMyClanSuccess)
                    {
                         ClanWarsManager.Instance.Initialize();   
                    }
                });
            }
            else
            {
                // Re-running Initialize with no clan redraws the button, and the pending flag
                // makes it end as PENDING.
                clanData.joinRequestPending = true;
                Initialize(clanData, false,string.Empty,mainWindow);
            }
        }
        else
        { //just show error message
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get(_error), true);
        }
    }
}
