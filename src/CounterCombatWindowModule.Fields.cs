/*
 * Holds a combat window section for fighter counters and rounds: a counter for all fighters, a
 * reference counter, the match, its stage number, a rounds text with a number object and an
 * infinite marker, and an error message object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class CounterCombatWindowModule
{
    public GameObject errorMsg;
    public FighterQuantityCounter fighterCounterForAll;
    public GameObject gladiatorsCountersGameObject;
    public SerializableChainedMatch match;
    public FighterQuantityCounter referenceFighterCounter;
    public GameObject roundsInfinite;
    public GameObject roundsNumberGameObject;
    public Text roundsText;
    public int stageNumber;
}
