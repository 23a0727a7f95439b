/*
 * Reports, as a value from 0 to 1, how far the hard coins earned in the current time window have
 * moved from a lower bound towards an upper bound. Each query first checks the window stored in
 * the shared game data. If the window was never started or has expired, it restarts it with a zero
 * count and saves the game.
 */
using UnityEngine;
using System;
using System.Runtime.CompilerServices;

[CreateAssetMenu(menuName = "Limiter Behabiours/new Limited HardCoin", fileName = "new Limited HardCoin")]
public class LimitedHardCoin : AbstractLimiterBehaviour
{
    [SerializeField]
    private int m_rangeMin;
    [SerializeField]
    private int m_rangeMax;
    [SerializeField]
    private double m_timeToResetInMinutes;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override float GetNormalizedValue()
    {
        var value = 0f;

        CheckTimerReset();

        // With min 10, max 50 and 30 earned, this gives (30-10)/(50-10) = 0.5. Earnings at or
        // below min leave the value at 0.
        var amountOfHardCoinEarned = GameFSM.gameData.hardCoinEarnedSinceLimiterReset - m_rangeMin;
        var amountLimitandMin = m_rangeMax - m_rangeMin;

        if (amountOfHardCoinEarned > 0)
            value = (float)amountOfHardCoinEarned / amountLimitandMin;

        value = Mathf.Clamp01(value);

        return value;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CheckTimerReset()
    {
        // A default DateTime means the window was never started.
        if (GameFSM.gameData.timeToInitHardCoinsLimier == new DateTime())
        {
            ResetData();
            return;
        }

        var limitTimeSpam = TimeSpan.FromMinutes(m_timeToResetInMinutes);
        var timeGapToReset = TimeManager.Instance.GetUTCNow() - GameFSM.gameData.timeToInitHardCoinsLimier;

        if (timeGapToReset.Ticks > limitTimeSpam.Ticks)
        {
            ResetData();
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void ResetData()
    {
        GameFSM.gameData.timeToInitHardCoinsLimier = TimeManager.Instance.GetUTCNow();
        GameFSM.gameData.hardCoinEarnedSinceLimiterReset = 0;
        SaveGameManager.Instance.SaveGame();
    }
}
