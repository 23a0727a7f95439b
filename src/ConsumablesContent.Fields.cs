/*
 * Holds a consumables offer page: the kind currently picked, a tap button, glow and description
 * for each of three kinds, and three offer slots.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class GladiatorOffersWindowConsumables
{
    /// <summary>
    /// NONE is the first value, so an unset m_currentState is NONE and no kind is picked.
    /// </summary>
    public enum State
    {
        NONE,
        HEALTH,
        EXP,
        TRAINING
    }

    public GladiatorOffersWindowConsumables.State m_currentState;

    public GameObject m_expDesc;

    public GameObject m_expGlow;

    public RebornButton m_expTap;

    public GameObject m_healingDesc;

    public GameObject m_healingGlow;

    public RebornButton m_healthTap;

    public GameObject m_trainDesc;

    public GameObject m_trainGlow;

    public RebornButton m_trainTap;

    /// <summary>
    /// The three offer slots, one field each rather than a list.
    /// </summary>
    public ConsumablesContentOffer m_offer1;

    public ConsumablesContentOffer m_offer2;

    public ConsumablesContentOffer m_offer3;
}
