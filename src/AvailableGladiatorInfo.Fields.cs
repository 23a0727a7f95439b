/*
 * Declares AvailableGladiatorInfo's fields: the CityFighter it shows, sprites for training,
 * resting and healing, health and experience sliders, name, power, rank and status texts, and its
 * button, badges and empty-slot parts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class AvailableGladiatorInfo
{
    public BetterWeaponAvailableBadge weaponBadge;
    public Sprite trainingSp;
    public Sprite restingSp;
    public Sprite healingSp;
    public GameObject availableGrp;
    public RebornButton btn;
    public GFFEmptySlot emptySlot;
    public Slider expSlider;
    public CityFighter fighter;
    public Image gladiatorClassImg;
    public Text gladiatorNameTxt;
    public Thumbnail gladiatorThumb;
    public Slider healthSlider;
    public GameObject levelUpBadge;
    public Text powerTxt;
    public Text rankLvlTxt;
    public Image statusImg;
    public Text statusTxt;
}
