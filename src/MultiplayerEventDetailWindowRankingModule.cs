/*
 * Ranking module that shows the player's leaderboard position, division shield and clan ranking.
 * Initialize subscribes the two button handlers, which Close removes, and stores the event, window
 * and league. It disables the personal ranking button when the event is not playable, then starts
 * two asynchronous lookups whose callbacks fill the position labels. Each button handler opens its
 * ranking window, logs the interaction, and then cleans the detail window.
 */
using System.Collections.Generic;
using Reborn;
using UnityEngine;

public partial class MultiplayerEventDetailWindowRankingModule : MultiplayerEventDetailWindowModuleBase
{
    public override void Initialize(MultiplayerEvent _event, LeagueEvent _leagueEvent, MultiplayerEventDetailWindow _window)
    {
        // The league event and window are not passed to the base; this module keeps its own copies
        // below.
        base.Initialize(_event, null, null);

        ranking.OnClickEvent += GetLeaderBoards;
        clanRanking.OnClickEvent += GetClanLeaderBoards;

        multiplayerEvent = _event;
        window = _window;
        leagueEvent = _leagueEvent;

        // Only the personal ranking button is disabled; the clan ranking button stays clickable.
        if (!IsPLayable(multiplayerEvent))
            ranking.interactable = false;

        GFFOnlineManager.Instance.GetPositionInLeaderBoard(multiplayerEvent.rankingLeaderboard.leaderboardName, (int _rank) =>{

            nameLabel.text = RebornLocalization.Get("RANKING_LEAGUE_TITLE");
            nameLabel.ArabicFix();
            // A rank of -1 means no position and is shown as "-". The title label is also set
            // inside this callback.
            if (_rank == -1)
            {
                if (position != null)
                    position.text = "-";
            }
            else
            {
                if (position != null)
                    position.text = _rank.ToString();
            }
        });


        SetDivisionForPosition();
        ConfigureClanComponent();
    }

    public void GetLeaderBoards(GameObject _target)
    {
        // The ranking window receives this window and the event, and the detail window is cleaned
        // only after the ranking window opens.
        CityHud.Instance.rankingWindow.Open(window, multiplayerEvent);
        EventTracker.Instance.UIInteraction("Button", "MultiplayerEventDetailWindow", "Ranking");
        window.CleanWindow();

    }

    public void GetClanLeaderBoards(GameObject _target)
    {
        CityHud.Instance.clanRankingWindow.Open(false);
        EventTracker.Instance.UIInteraction("Button", "MultiplayerEventDetailWindow", "ClanRanking");
        window.CleanWindow();
    }

    public void SetDivisionForPosition()
    {
        int division = GameFSM.userSaveGame.GetUserInfo().GetDivision();

        // useDinamicShield chooses between a shield built from the league event and the user's
        // division, or the fixed icon.
        if (useDinamicShield)
            divisionLogo.Initialize(leagueEvent, division);
        else
            divisionLogo.Initialize(fixedIcon);
    }

    public void ConfigureClanComponent()
    {
        clanNameLabel.text = RebornLocalization.Get("RANKING_CLAN_TITLE");
        clanNameLabel.ArabicFix();

        // With a clan, the logo (if assigned) is drawn from the banner and clan level, and the
        // team's rank is fetched. Without a clan, the empty-clan image replaces the logo.
        if(Clan.Current != null)
        {
            emptyClanImage.gameObject.SetActive(false);
            if(clanLogo != null)
            {
                clanLogo.gameObject.SetActive(true);
                clanLogo.RefreshContent(Clan.Current.bannerBase64, Clan.GetLevel());
            }

            GFFOnlineManager.Instance.GetClanLeaderboard(Clan.Current.teamId, 1, (List<Clan> clans, int ranking, bool success) => {
                // Unity's overloaded == treats a destroyed component as null, so the callback
                // stops if the module was destroyed before the response arrived.
                if (this == null)
                    return;
                // On failure the label is left unchanged; a rank below 1 is shown as "-".
                if (success)
                {
                    if (ranking >= 1)
                        clanPosition.text = ranking.ToString();
                    else
                        clanPosition.text = "-";
                }
            });
        }
        else
        {
            clanLogo.gameObject.SetActive(false);
            emptyClanImage.gameObject.SetActive(true);
        }
    }

    public override void Close()
    {
        base.Close();
        ranking.OnClickEvent -= GetLeaderBoards;
        clanRanking.OnClickEvent -= GetClanLeaderBoards;
    }
}
