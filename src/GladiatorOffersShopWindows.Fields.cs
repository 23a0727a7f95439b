/*
 * The offers shop's window states and the one it is in; GladiatorOffersWindowTap holds one of
 * these states as the one it invokes.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class GladiatorOffersShopWindows
{
    public enum WindowStates
    {
        /// <summary>
        /// NONE is the enum's zero value, so it is the default of a WindowStates field never
        /// assigned.
        /// </summary>
        NONE,
        GETGLADIATOR,
        BOOSTGLADIATOR,
        HARDCOINS,
        VIP,
        CUSTOMIZATION,
        CONSUMABLES,
        FORGE,
        OFFERS
    }

    public GladiatorOffersShopWindows.WindowStates currentState;

    [SerializeField] RenderTextureBackground m_background;
}
