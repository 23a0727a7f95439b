/*
 * UI references and data for a season combat frame: the chained match and the live event with its
 * id, combat counter and total texts, the daily combats timer, text and object, two keys,
 * description and item name labels, a weapon template and a garbage list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SeasonCombatWindowFrame
{
    public SerializableChainedMatch chainedMatch;

    public Text combatsCounter;

    public Text dailyCombatsTimer;

    public GameObject dayliCombatsGameObject;

    public string eventId;

    public SerializableLiveEvent liveEvent;

    public Text totalCombats;

    public string DAILY_COMBATS_FINISH_KEY;

    public string DAILY_COMBATS_RESET_KEY;

    public CustomLocalization dailyCombatsText;

    public CustomLocalization eventDescription;

    /// <summary>
    /// Starts empty rather than null.
    /// </summary>
    public List<GameObject> garbage = new List<GameObject>();

    public CustomLocalization itemsName;

    public SeasonEventMerchantWindowWeapons weaponTemplate;
}
