/*
 * Fills the clan name, flag and ranking list from one team's data, and clears the list on close.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsPreviousResultRankingWindow : GFFWindow
{

	 public void Open(ClanWarDetails.WarTeamData _teamData){
		    base.Open();
          	// A null team opens the window with its contents not refilled.
          	if(_teamData!=null){   
           		clanName.text=_teamData.teamName ;
          		clanName.ArabicFix();
          		clanFlag.RefreshContent(_teamData.bannerBase64,Clan.CalculateLevel(_teamData.xp));
		    	teamRanking.Initialize(_teamData);
          		}
		    }

        public override void Close( bool _withAnimation = true ){
            base.Close(_withAnimation);
            teamRanking.ClearList();
         }
}
