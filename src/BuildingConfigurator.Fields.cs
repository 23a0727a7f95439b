/*
 * Declares two string-keyed tables of string arrays, csvDictionary and csvDictionaryAllowed, both
 * created empty; they have the same shape that CSVReader.SplitCsvDictionary returns.
 */
using DG.Tweening;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

public partial class BuildingConfigurator
{
    public Dictionary<string, string[]> csvDictionary = new Dictionary<string, string[]>();
    public Dictionary<string, string[]> csvDictionaryAllowed = new Dictionary<string, string[]>();
}
