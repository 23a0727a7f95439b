/*
 * Holds the equipable item catalogue: arrays of weapon, helmet, utility, scrap and special
 * prefabs, a string-keyed dictionary of prefabs, the forge data and wildcard item, and Materials
 * per skin. Utility skins use groups of three materials held in the nested class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFEquipableItemManager
{
    public NewOffersScrollWeaponsSO scrollWeaponsSo;
    public Material cheapHelmetMaterial;
    public Material damascusMaterial;
    /// <summary>
    /// Starts empty; each string key maps to one prefab, and Dictionary.Add throws on a duplicate
    /// key.
    /// </summary>
    public Dictionary<string, EquipableItemPrefab> directAccesItemList = new Dictionary<string, EquipableItemPrefab>();
    public ForgeWeaponSO forgeWeaponDataScriptable;
    public EquipableItemPrefab forgeWildCardItem;
    public Material goldMaterial;
    public Material helmetBronzeMaterial;
    public Material helmetGoldMaterial;
    public Material helmetSilverMaterial;
    public EquipableItemPrefab[] helmetsList;
    public Material rustMaterial;
    public EquipableItemPrefab[] scrapList;
    /// <summary>
    /// An array of three-material groups; its size is not fixed here.
    /// </summary>
    public GFFEquipableItemManager.SkinTypeMaterialForUtils[] skinMaterialsForUtils;
    public EquipableItemPrefab[] specialWeapons;
    public EquipableItemPrefab[] utils1List;
    public EquipableItemPrefab[] utils2List;
    public EquipableItemPrefab[] weaponsList;
    public Material woodMaterial;

    public partial class SkinTypeMaterialForUtils
    {
        public Material gemMaterial;
        public Material mainMaterial;
        public Material secondaryMaterial;
    }
}
