/*
 * Fills the max-reward labels with the most gold, silver and wood tokens a clan war can pay out,
 * read from the clan wars manager when the component starts.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsMaxRewardsSection : MonoBehaviour
{
       void Start(){
          Initialize();
          }

         public void Initialize(){
         goldRewardText.text=ClanWarsManager.Instance.GetMaxWinningResources(ResourceTypes.TOKEN_MULTIPLAYER_GOLD).ToString();
         // The perk label gets a fixed dash string rather than a value from the manager.
         perkRewardText.text="----";
         silverRewardText.text=ClanWarsManager.Instance.GetMaxWinningResources(ResourceTypes.TOKEN_MULTIPLAYER_SILVER).ToString();
         bronzeRewardText.text=ClanWarsManager.Instance.GetMaxWinningResources(ResourceTypes.TOKEN_MULTIPLAYER_WOOD).ToString();
         }
}
