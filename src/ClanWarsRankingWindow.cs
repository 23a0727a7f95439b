using UnityEngine;

/// <summary>
/// Clan wars ranking window
/// </summary>
public partial class ClanWarsRankingWindow : GFFWindow
{
    /// <summary>
    /// Open clan wars ranking window 
    /// </summary>
    public override void Open() {
        base.Open();
        // Each side's ranking is filled from the manager on every open and cleared on close, so
        // reopening shows the current teams.
        score.Initialize();
        myTeamRanking.Initialize(ClanWarsManager.Instance.MyTeam);
        enemyTeamRanking.Initialize(ClanWarsManager.Instance.EnemyTeam);
        }
 
        /// <summary>
        /// Close clan wars ranking window
        /// </summary>
    public override void Close( bool _withAnimation = true ) {
        base.Close( _withAnimation );
        myTeamRanking.ClearList();
        enemyTeamRanking.ClearList();

    }
}
