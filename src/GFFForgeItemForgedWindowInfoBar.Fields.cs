/*
 * Holds the forged-item info bar: an experience bar and two sliders, costs drawn with a
 * GFFResourceIconPair template, level labels, the Forge building and the secondary items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFForgeItemForgedWindowInfoBar
{
    public RebornButton nextButton;
    public GFFForgeExperienceBar experienceBar;
    public GFFResourcesCollection[] costs;
    public GFFResourceIconPair costTemplate;
    public Text currentLevel;
    public Slider expBar;
    public Slider expGainedBar;
    public Forge forgeBuilding;
    /// <summary>
    /// Same type as costTemplate, so it can hold the cost rows made from that template.
    /// </summary>
    public List<GFFResourceIconPair> garbage;
    public GameObject infoBar;
    public Text nextLevel;
    public Image nextLevelImage;
    public List<EquipableItemData> secondaryItems;
    public GameObject separator;
}
