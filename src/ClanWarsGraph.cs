/*
 * Binds each capture point in clanWarsCapturePoints to the arena data of the same index and gives
 * indexed access to those points. Initialize fetches arena i for point i and passes on its score,
 * last state change, next attack and attackers. GetCapturePoint returns null instead of throwing
 * for a null array or an out-of-range index.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class ClanWarsGraph : MonoBehaviour
{

    //--------------------------------------
    // 
    //--------------------------------------
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Initialize(ClanWarsData _clanWarsData, ClanWarDetails.WarTeamData _team1, ClanWarDetails.WarTeamData _myTeam)
    {
        for (int i = 0; i < clanWarsCapturePoints.Length; ++i)
        {
            ClanWarsCapturePoint _clanWarsPoint = clanWarsCapturePoints[i];
            ClanWarDetails.WarArenaData _arenaData = _clanWarsData.GetArenaData(i);
            // This compares the first team with the player's team and does not depend on i, so
            // every point gets the same flag, as it does the same war tier.
            bool _isMyTeam = _team1.teamId == _myTeam.teamId;
            int _tier = _clanWarsData.GetCurrentWarTier();
            int _score = _arenaData.score;
            DateTime _lastStateChange = _arenaData.lastStateChange;
            DateTime _nextAttack = _arenaData.nextAttack;
            _clanWarsPoint.Initialize(this, _isMyTeam, _tier, _score, _lastStateChange, _nextAttack, _arenaData.attackers);
        }
    }

    //--------------------------------------
    // 
    //--------------------------------------
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int CapturePointsCount()
    {
        return clanWarsCapturePoints.Length;
    }

    //--------------------------------------
    // 
    //--------------------------------------
    [MethodImpl(MethodImplOptions.NoInlining)]
    public ClanWarsCapturePoint GetCapturePoint(int _index)
    {
        if (clanWarsCapturePoints == null)
            return null;
        if (clanWarsCapturePoints.Length <= _index)
            return null;
        if (_index < 0)
            return null;

        return clanWarsCapturePoints[_index];
    }
}
