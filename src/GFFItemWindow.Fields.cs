/*
 * Declares one part of the partial GFFItemWindow class, and only fields: text, image, button and
 * canvas-group references, the equipable and consumable item data with their prefabs, rarity
 * stars, a coroutine handle, and lists of stat details and stat modifiers. Every member is public
 * with no initializer, so every reference field, including the starsBaseWidth array and both
 * lists, stays null until assigned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFItemWindow
{
    public ForgeWeaponSO scriptableWeaponsData;
    public GFFForgeExperienceBar expBar;
    public GFFForgeItemDetailBar forgeBar;
    public List<RebornButton> cachedBtns;
    public Text consumableDescTxT;
    public Text consumableNameTxt;
    public CanvasGroup consumablesCanvasGroup;
    public StatDetail defaultStatDetail;
    public GameObject descriptionGrp;
    public Text descriptionTxt;
    public Image fighterClassImg;
    public GameObject flagGameObject;
    public GameObject forgeInfoGroup;
    public GameObject generalInfoGroup;
    /// <summary>
    /// The equipable case (item, itemPrefab, rarityStars, itemNameTxt) and the consumable case
    /// (itemConsumable, itemPrefabConsumable, rarityStarsConsumable, consumableNameTxt) each have
    /// their own fields.
    /// </summary>
    public EquipableItemData item;
    public ConsumableItemData itemConsumable;
    public SmartCoroutine itemCoroutine;
    public RenderTextureImage itemImg;
    public Text itemNameTxt;
    public EquipableItemPrefab itemPrefab;
    public ConsumableItemPrefab itemPrefabConsumable;
    public CanvasGroup itemsCanvasGroup;
    public GameObject levelGameObject;
    public Text levelTxt;
    public RebornButton locked;
    public Image lockedImage;
    public Sprite lockedSprite;
    public GameObject maxLevelGroup;
    public StatDetail maxStatDetail;
    public Text rank;
    public RarityStars rarityStars;
    public RarityStars rarityStarsConsumable;
    public ScrollFitter scrollFitter;
    public Image specialItemImg;
    public int[] starsBaseWidth;
    public List<FighterStatModifierSO.SerializableFighterStatModifier> stats;
    public List<StatDetail> statsList;
    public Sprite unlockedSprite;
}
