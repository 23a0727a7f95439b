/*
 * Holds arrow image and parent, an equipped label, fighter data and stats, an equipable flag and a
 * slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class FighterDetailItemSelect
{
    public Image arrowImg;
    public GameObject arrowParent;
    public GameObject equippedText;
    public FighterData fighterData;
    public FighterStats fighterStats;
    public bool isEquipable;
    public SlotType slot;
}
