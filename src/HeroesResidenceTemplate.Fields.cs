using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class HeroesResidenceTemplate
{
    public GameObject GFFBuyHardWindow;
    public Image background;
    public RebornButton button;
    public bool canPreview;
    public GameObject comingSoon;
    public Image[] disableImagesWhenLocked;
    public Slider expSlider;
    public Image fullBody;
    public RebornButton getItButton;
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
    public RebornButton unlockButton;
    public GameObject unlockGameObject;
}
