/*
 * Writes the current war's rewards so far against their maximum, as "won/max", into the reward
 * labels.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsRewardSection : MonoBehaviour
{
     public void Initialize(){
      
        ClanWarsData clanWarData=ClanWarsManager.Instance.GetClanWarData();
      
        ResourceTypes silver=ResourceTypes.TOKEN_MULTIPLAYER_SILVER;
        ResourceTypes gold=ResourceTypes.TOKEN_MULTIPLAYER_GOLD;

        ResourceTypes bronze=ResourceTypes.TOKEN_MULTIPLAYER_WOOD;
        // For example, 2 wood tokens won out of a maximum of 5 shows "2/5".
        bronzeRewardText.text=clanWarData.GetWinningResources(bronze)+"/"+ClanWarsManager.Instance.GetMaxWinningResources(bronze);
        silverRewardText.text=clanWarData.GetWinningResources(silver)+"/"+ClanWarsManager.Instance.GetMaxWinningResources(silver);
        goldRewardText.text=clanWarData.GetWinningResources(gold)+"/"+ClanWarsManager.Instance.GetMaxWinningResources(gold);
        
        // The XP and fame labels are optional and skipped when unassigned. Their maximums are
        // fixed numbers in the code, so 4 XP shows "4/10".
        if(xpRewardText!=null){
          xpRewardText.text=clanWarData.GetWinningXP().ToString()+"/"+10;
          }
          
        if(fameRewardText!=null){
          fameRewardText.text=clanWarData.GetWinningFame().ToString()+"/"+1300;
          }
    }
    

}
