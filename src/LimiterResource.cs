/*
 * Reports, as a value from 0 to 1, how many tokens of one resource type have been gathered against
 * a limit in the current time window. Counts and window start times for each type live in a
 * dictionary in the shared game data. Each query first runs the reset check, which creates the
 * entry if it is absent or zeroes it once its window has passed. Because of that, the dictionary
 * lookup that follows always finds the key.
 */
using UnityEngine;
using System;
using System.Runtime.CompilerServices;

[CreateAssetMenu(menuName = "Limiter Behabiours/new Limited Resource", fileName = "new Limited Resource")]
public class LimiterResource : AbstractLimiterBehaviour
{
    [SerializeField]
    private ResourceTypes m_key;

    [SerializeField]
    private int m_limit;

    [SerializeField]
    private double m_timeToResetInMinutes;


    [MethodImpl(MethodImplOptions.NoInlining)]
    public override float GetNormalizedValue()
    {
        float value;

        CheckTimerReset();

        int amountTokensOnKey = GameFSM.gameData.tokensOnLimit[m_key].quantity;

        // Three tokens against a limit of 10 give 0.3, and counts above the limit clamp to 1.
        value = (float)amountTokensOnKey / m_limit;

        value = Mathf.Clamp01(value);

        return value;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CheckTimerReset()
    {
        if (!GameFSM.gameData.tokensOnLimit.ContainsKey(m_key))
        {
            ResetData();
            return;
        }

        var timeToInitLimier = GameFSM.gameData.tokensOnLimit[m_key].timeToInitLimier;

        // A null start time is treated like a missing entry and restarts the window.
        if (!timeToInitLimier.HasValue)
        {
            ResetData();
            return;
        }

        var limitTimeSpam = TimeSpan.FromMinutes(m_timeToResetInMinutes);
        var timeToCompare = TimeManager.Instance.GetUTCNow();
        var timeGapToReset = timeToCompare - timeToInitLimier.Value;

        if (timeGapToReset.Ticks > limitTimeSpam.Ticks)
        {
            ResetData();
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ResetData()
    {
        if (!GameFSM.gameData.tokensOnLimit.ContainsKey(m_key))
        {
            // A new entry starts with quantity 0 and a window that opens now.
            var data = new LimiterResourceData();
            data.timeToInitLimier = TimeManager.Instance.GetUTCNow();

            GameFSM.gameData.tokensOnLimit.Add(m_key, data);
        }
        else
        {
            GameFSM.gameData.tokensOnLimit[m_key].timeToInitLimier = TimeManager.Instance.GetUTCNow();
            GameFSM.gameData.tokensOnLimit[m_key].quantity = 0;
        }

        SaveGameManager.Instance.SaveGame();
    }
}

[Serializable]
public class LimiterResourceData
{
    public int quantity;
    public DateTime? timeToInitLimier;
}
