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
}
