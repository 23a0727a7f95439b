/*
 * One orb bonus bar: its building, owning orb content and orb type, bonus level and state flags,
 * texts, activate and deactivate buttons, level colors and arrays of level visuals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWindowOrbContentOrbsBonusBar
{
    public Text bonusReaminingValue;
    public Text bonusValue;
    public ClanBuilding building;
    public bool canActivateBonus;
    public Text description;
    public string descriptionKey;
    public bool isABonusActive;
    public int levelOfBonus;
    private BonusData m_bonusData;
    /// <summary>
    /// This field is private but serialized, so the inspector assigns it like the public fields;
    /// m_bonusData above is neither serialized nor public.
    /// </summary>
    [SerializeField] private RebornButton m_deactivateBonusButton;
    public ClanWindowOrbContent orbsContent;
    public ResourceTypes orbsType;
    public Text quantity;
}

public partial class ClanWindowOrbContentOrbsBonusBar
{
    public RebornButton activateButton;
    public Color completeLevel;
    public Color filledLevel;
    public GameObject[] glows;
    public Slider[] levelSliders;
    public GameObject[] levelTxt;
    public Color noBuildingLevel;
    public GameObject[] percentageText;
}
