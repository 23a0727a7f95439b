/*
 * A match type for a single-player live event stage that updates the player's Elo for the running
 * event when a match ends. The other overrides return fixed values: an empty resources folder,
 * never already played, zero total power and loot metalevel 1. The pre-exit save step does
 * nothing. GetName builds an id from the type name, the match's name and stageIndex.
 */
using UnityEngine.SceneManagement;

public class SinglePlayerEventMatch : BaseMatch
{
    public int stageIndex;

    public int extraFixedRewardsLootMetaLevel;

    public float powerModifier;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override void DoSavegameOperationsWhenMatchEnds(MatchResult _result)
    {
        // The base class's end-of-match save work runs first, and the Elo update follows it.
        base.DoSavegameOperationsWhenMatchEnds(_result);

        SerializableLiveEvent currentLiveEvent = LiveEventManager.Instance.currentEvent;

        // Elo changes only when all of these hold: an event is running, the ended match's snapshot
        // carries that event's id, and the event has an Elo configuration with UseElo on.
        // Otherwise the event data is not touched.
        if (currentLiveEvent != null && currentLiveEvent.GetEventDataID() == _result.matchSnapshot.liveEventId && currentLiveEvent.EloConfiguration != null && currentLiveEvent.EloConfiguration.UseElo)
        {
            // Elo
            LiveEventData data = GameFSM.gameData.GetLiveEventData(currentLiveEvent.GetId());
            int currentElo = data.currentElo;
            int result = 0;
            // Any result where IAmTheWinner is false goes through the Loss branch, not only a
            // clear defeat.
            if (_result.IAmTheWinner())
            {
                result = currentLiveEvent.EloConfiguration.ModifyElo(EloModifierType.Win, currentElo);
            }
            else
            {
                result = currentLiveEvent.EloConfiguration.ModifyElo(EloModifierType.Loss, currentElo);
            }

            // ModifyElo returns the new rating, not a change, so it replaces currentElo. For
            // example, 10 after a loss with a loss amount of 25 becomes -15.
            data.currentElo = result;
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override string GetName()
    {
        // A match named Arena at stageIndex 2 gives "SinglePlayerEventMatch_Arena_2".
        return string.Format("{0}_{1}_{2}", "SinglePlayerEventMatch", this.name, this.stageIndex);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override string GetResourcesFolder()
    {
        return string.Empty;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override void DoSaveGameOperationsBeforeExit(MatchResult _result)
    {
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override bool IsAlreadyPlayed(MatchDifficulties _difficulty)
    {
        return false;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override int GetTotalPower(MatchDifficulties _difficulty)
    {
        return 0;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override int GetLootMetalevel(MatchSnapshot _snapshot)
    {
        return 1;
    }
}
