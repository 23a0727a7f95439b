/*
 * Holds one gladiator row in an action window: the CityFighter and its Building and window, name,
 * level and thumbnail, a gold cost and hard-currency button, backgrounds for gladiators and
 * heroes, and materials and graphics for showing the row disabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFGladiatorActionInfo
{
    public RebornButton actionButton;
    public Image bgImg;
    public Image classImg;
    public Material disabledMat;
    public Text disabledTxt;
    public CityFighter gladiator;
    public Sprite gladiatorBg;
    public Text gladiatorLevelTxt;
    public Text gladiatorNameTxt;
    public int goldCost;
    public GFFBuyHardButton hardButton;
    public Sprite heroBg;
    public Thumbnail iconGladiator;
    /// <summary>
    /// MaskableGraphic is the common base of UI Image, RawImage and Text, so this list can hold any
    /// of them.
    /// </summary>
    public List<MaskableGraphic> imagesToDisable;
    public GameObject levelUpBadge;
    public Building myBuilding;
    public GFFGladiatorsActionWindow myWindow;
    /// <summary>
    /// Kept beside disabledMat, so the material it holds can be put back after disabledMat is
    /// applied.
    /// </summary>
    public Material originalThumbnailImageMaterial;
    public Image timeAndMoneyBackground;
}
