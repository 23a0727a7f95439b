/*
 * Holds reductionRegistry, a dictionary of string-keyed int dictionaries that starts empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class RewardCollectionMonobehavior
{
    public Dictionary<string, Dictionary<string, int>> reductionRegistry = new Dictionary<string, Dictionary<string, int>>();
}
