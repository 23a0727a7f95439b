/*
 * The merchant window's chest types, with NAN first and so the default value, plus background,
 * time and rank texts, chests, weapons strings, a weapon template, loot table curve clamps, a
 * reward generator and a garbage list.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class SeasonEventMerchantWindow
{
    public enum ChestType
    {
        NAN,
        SMALL_CHEST,
        SPECIAL_CHEST
    }

    public Image eventBackground;

    public int LOOT_TABLE_CURVE_MAX_CLAMP;

    public int LOOT_TABLE_CURVE_MIN_CLAMP;

    public bool runThumbanails;

    public Text time;

    public Text weaponsRank;

    public SeasonEventMerchantWindowChest[] chests;

    public List<GameObject> garbage = new List<GameObject>();

    public ChestRewardGenerator rewardGenerator;

    public string[] weapons;

    public SeasonEventMerchantWindowWeapons weaponTemplate;
}
