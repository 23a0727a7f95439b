/*
 * Holds the serializable Elo tuning for a live event and applies it. GetEloModifier turns a rating
 * into a difficulty multiplier through an animation curve. ModifyElo returns the new rating after
 * a win, loss, purchase or return. The class keeps no rating of its own: callers pass the current
 * elo and store what comes back.
 */
using System;
using UnityEngine;

[Serializable]
public class EloConfiguration
{
    [Serializable]
    public class EloStatWeight
    {
        [HideInInspector]
        public string m_name;
        public StatType m_statType;
        [Range(0, 1)]
        public float m_weight;
    }
    
    // Elo
    public bool m_useElo = false;
    public int m_eloForWinWhenInPositiveElo = 0;
    public int m_eloForWinWhenInNegativeElo = 0;
    public int m_eloForLossWhenPositiveElo = 0;    
    public int m_eloForLossWhenNegativeElo = 0;
    public int m_eloForPurchase = -60;
    public int m_eloForReturn = -30;
    public float m_timeAwayDays = 3;
    public int m_minElo = 1000;
    public int m_maxElo = 1400;
    public AnimationCurve m_eloDifficultyCurve;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public float GetEloModifier(int elo)
    {
        // The curve's output is an offset from 1, so a curve value of -0.4 gives a multiplier of
        // 0.6.
        float result = 1f + m_eloDifficultyCurve.Evaluate(elo);
        // The multiplier never drops to zero or below. A curve value of -1.2 would give -0.2,
        // which is raised to 0.01.
        if (result < 0.01f)
        {
            result = 0.01f;
        }
        return result;
    }

    public bool UseElo { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get { return m_useElo; } }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public int ModifyElo(EloModifierType modifierType, int elo)
    {
        // Unhandled modifier types return this 0, and so do WelcomeBack and Purchase when their
        // condition fails. In those cases the result is 0, not the input elo.
        int result = 0;

        switch (modifierType)
        {
            // With the default m_eloForReturn of -30, an elo of 100 yields -30. An elo of -50 is
            // not above -30, so it yields 0. Mathf.Abs makes the sign of the configured amount
            // irrelevant.
            case EloModifierType.WelcomeBack:
                {
                    // Intro elo before match
                    if (elo > -Mathf.Abs(m_eloForReturn))
                        result = -Mathf.Abs(m_eloForReturn);
                    break;
                }
            case EloModifierType.Win:
                {
                    int modifier = 0;
                    // A rating of exactly 0 takes the positive-elo amount.
                    if (elo >= 0)
                    {
                        // Elo is positive
                        modifier = m_eloForWinWhenInPositiveElo;
                    }
                    else
                    {
                        // Elo is negative
                        modifier = m_eloForWinWhenInNegativeElo;
                    }

                    // The win amount is always added, whatever sign it is configured with. For
                    // example, elo -20 with 15 or -15 gives -5.
                    result = elo + Mathf.Abs(modifier);
                    break;
                }
            case EloModifierType.Loss:
                {
                    int modifier = 0;
                    if (elo >= 0)
                    {
                        // Elo is positive
                        modifier = m_eloForLossWhenPositiveElo;
                    }
                    else
                    {
                        // Elo is negative
                        modifier = m_eloForLossWhenNegativeElo;
                    }
                    // The loss amount is always subtracted. For example, elo 10 with a configured
                    // 25 gives -15, and the next loss then uses the negative-elo amount.
                    result = elo - Mathf.Abs(modifier);
                    break;
                }
            case EloModifierType.Purchase:
                {
                    // Same rule as WelcomeBack, using the purchase amount. With the default -60,
                    // elo 0 gives -60 and elo -80 gives 0.
                    if (elo > -Mathf.Abs(m_eloForPurchase))
                        result = -Mathf.Abs(m_eloForPurchase);
                    break;
                }
        }

        return result;
    }
}
