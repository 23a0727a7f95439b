/*
 * Holds rarity images, hire and info buttons, class and resource images, a disabled material with
 * images to disable, a city fighter, hiring costs, name, power, price and rank Text, and a
 * thumbnail.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class FighterHireInfo
{
    public Image[] rarityImgs;
    public RebornButton btn;
    public Image classImg;
    public Material disabledMaterial;
    public CityFighter fighter;
    public GFFResourcesCollection[] hiringCosts;
    public List<Image> imagesToDisable;
    public RebornButton infoBtn;
    public Text nameTxt;
    public Text powerTxt;
    public Text priceTxt;
    public Text rankTxt;
    public Image resourceImg;
    public Thumbnail thumbnail;
}
