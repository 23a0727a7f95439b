/*
 * Shows the result of the previous clan war and opens the ranking for the current clan's team from
 * it. Open stores where the window was opened from before running Initialize, and Close reads that
 * flag to return to the clan window. The ranking button handler is attached while the window is
 * enabled and removed when it is disabled, so it runs only while the window is active.
 */
using UnityEngine;

public partial class ClanWarsPreviousInfoWindows : GFFWindow
{
    public void Open(bool _openedFromClanWindow){
        base.Open();
        // The flag is set after base.Open, so it is already in place when Initialize runs and when
        // Close later checks it.
        openedFromClanWindow = _openedFromClanWindow;
        Initialize();
    }  
    
    protected override void OnEnable(){
            base.OnEnable();
            lastWarRanking.OnClickEvent   +=  OnClickLastWarRankingButton;
    }
    
    protected override void OnDisable(){
        base.OnDisable();
        lastWarRanking.OnClickEvent   -=  OnClickLastWarRankingButton; 
    }    


    public override void Close( bool _withAnimation = true ){
           base.Close(_withAnimation);    
           if(openedFromClanWindow ){
                // The clan window is not reopened when closingAll is true.
                if(closingAll==false){
                    CityHud.Instance.clanWindow.Open(true);
                    }
                }
          }


    void Initialize(){
        lastWarData=GetLastWarData();   
        // With no previous war data nothing is initialized and the end-of-war notification is left
        // enabled.
        if(lastWarData!=null){
            lastWarInfo.Initialize(lastWarData);
            tutorialComponent.Initialize(ClanWarState.Ended);
            ClanWarsManager.Instance.DisableEndWarNotification();
            }
        }
    
    
    void OnClickLastWarRankingButton(GameObject _source){
        if(lastWarData!=null){
        // The argument is true when the team returned for true has the current clan's team id, and
        // false otherwise.
        CityHud.Instance.pastClanWarRanking.Open(lastWarData.GetTeamData(lastWarData.GetTeamData(true).teamId==Clan.Current.teamId)); 
        }
        }
    
    ClanWarsData GetLastWarData(){
        return ClanWarsManager.Instance.GetPreviousClanWarData();
        }
}
