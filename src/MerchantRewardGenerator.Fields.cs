/*
 * Gives MerchantRewardGenerator its opening hours, its reward definitions, two chest-size values,
 * its kind of chest, a name key, a prefab path, an array of costs and a preview scale.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MerchantRewardGenerator
{
    /// <summary>
    /// An int field, so only whole hours can be stored; it starts at 0.
    /// </summary>
    public int hoursToOpen;
    public MerchantChestRewardsSO chestInfoScriptable;
    public MerchantChestRewardsSO.ChestSize chestQualityMessage;
    public KindOfChest kindOfChest;
    /// <summary>
    /// Nested inside the generator. HARDCOINS has the value 0, so kindOfChest reads HARDCOINS until
    /// it is set.
    /// </summary>
    public enum KindOfChest { HARDCOINS, CHALLENGE, MULTIPLAYER }
    public string chestNameKey;
    public string chestPrefabPath;
    public MerchantChestRewardsSO.ChestSize chestQuality;
    public GFFResourcesCollection[] cost;
    public Vector3 previewWindowModelScale;
}
