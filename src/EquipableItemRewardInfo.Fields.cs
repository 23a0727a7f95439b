/*
 * Declares EquipableItemRewardInfo's UI references: texts, a stat detail, icons and rarity images.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class EquipableItemRewardInfo
{
    public Image fighterTypeIcon;
    /// <summary>
    /// It starts as an empty list, not null.
    /// </summary>
    public List<GameObject> forgeWildCardsObjectsToDisabled = new List<GameObject>();
    public Text level;
    public StatDetail mainStatDetail;
    public Text nameTxt;
    public Text rank;
    public Image[] rarityImgs;
    public Text value;
}
