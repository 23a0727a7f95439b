/*
 * Holds what FighterTooltip uses to show one fighter: its data, stats, power and per-stat bonuses,
 * labels and a class icon, six equipment slots, and templates and parents for stat and skill rows.
 * The fighter fields are the same set FighterTooltipButton declares, so one can pass its values to
 * the other field by field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class FighterTooltip
{
    public FighterDetailSlot util2Slot;
    public FighterDetailSlot util1Slot;
    public FighterDetailSlot helmetSlot;
    public Image classIcon;
    public GameObject equipementContent;
    public GameObject equipementTitle;
    public FighterData fighterData;
    /// <summary>
    /// Maps each StatType to a float bonus, so a stat can have at most one bonus entry; there is no
    /// initializer here.
    /// </summary>
    public Dictionary<StatType, float> fighterStatBonus;
    public List<GameObject> garbage;
    public FighterDetailSlot leftSlot;
    public FighterStatSO[] mainStats;
    public Text nameLabel;
    public int power;
    public Text powerLabel;
    public Text rankAndLevel;
    public FighterDetailSlot rightSlot;
    public SkillInfo skillInfoTemplate;
    public Transform skillsContent;
    public GameObject skillsHeader;
    public StatDetail statDetailTemplate;
    public FighterStats stats;
}
