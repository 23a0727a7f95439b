using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class RewardCollectionMonobehavior
{
    public List<KeyValuePair<string, Dictionary<string, int>>> reductionRegistry = new List<KeyValuePair<string, Dictionary<string, int>>>();
}
