/*
 * Fields of one hero entry in the heroes residence: locked and unlocked parts, health and
 * experience sliders, level, rank and power labels, status image and text, and buttons to get or
 * unlock the hero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class HeroesResidenceTemplate
{
    public DeveloperMenu developerMenu;
    /// <summary>
    /// trainingSp, restingSp and healingSp are the class's three status sprites; statusImg and
    /// statusTxt are its status image and label.
    /// </summary>
    public Sprite trainingSp;
    public Sprite restingSp;
    /// <summary>
    /// Two resource colours, one for when there is capacity and one for when there is not.
    /// </summary>
    public Color resourceWhenYouHaveCapacity;
    public Color resourceWhenYouDontHaveCapacity;
    public Sprite healingSp;
    public Image background;
    public RebornButton button;
    public bool canPreview;
    public GameObject comingSoon;
    /// <summary>
    /// A list of Images that may hold any number of entries.
    /// </summary>
    public List<Image> disableImagesWhenLocked;
    public Slider expSlider;
    public Image fullBody;
    public GFFMultiResourceButton getItButton;
    public Slider healthSlider;
    public HeroFigtherSO hero;
    public Text heroNameLock;
    public Text heroNameUnlock;
    public Image heroResourceIcon;
    public Text heroResourceTex;
    public GameObject heroResources;
    public GameObject info;
    public bool isDeveloperScene;
    public bool isUnlock;
    public Text level;
    public GameObject levelUpBadge;
    public GameObject lockGameObject;
    public GameObject lockImage;
    public Material lockMaterial;
    public Material lockWithResourcesMaterial;
    public Text powerTxt;
    public GameObject rank;
    public Text rankTxt;
    public GameObject stats;
    public Image statusImg;
    public Text statusTxt;
    public GFFMultiResourceButton unlockButton;
    public GameObject unlockGameObject;
}
