/*
 * Holds a storehouse consumable slot's UI: sections for booster and consumable buttons, amount,
 * price and booster time labels, sell, use and try-use buttons, and flags for selection and
 * recovery.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFConsumableStorehouseSlotBase
{
    public ConsumableItemPrefab itemInfoPrefab;
    public GameObject BoosterButtonSection;
    public GameObject BoosterTimeSection;
    public GameObject ConsumableButtonSection;
    /// <summary>
    /// A const, fixed at compile time and shared by every instance; protected, so subclasses can
    /// use it.
    /// </summary>
    protected const string ERROR_TRY_USE_CONSUMABLE = "ERROR_TRY_USE_CONSUMABLE";
    public bool IsSelected;
    public Image boosterBackGroundImage;
    public Text boosterTime;
    public Image consumableTypeSprite;
    public Text cosumanbleAmount;
    public Text cosumanbleBoosterPrice;
    public Text cosumanblePrice;
    public Sprite emptySlot;
    public bool isRecovery;
    public SmartCoroutine itemCoroutine;
    public RebornButton sellBoosterButton;
    public RebornButton sellButton;
    public RebornButton tryUseConsumableButton;
    public RebornButton useButton;
}
