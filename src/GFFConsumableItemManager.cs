/*
 * A singleton manager for consumable items. Awake registers the instance and indexes the
 * inspector-assigned consumable list by path. Lookups check that index before falling back to the
 * base Resources loading. Helpers map a rarity to a color or a sound and read sell prices.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GFFConsumableItemManager : ItemManager<ConsumableItem, ConsumableItemData, ConsumableItemPrefab, ConsumableItemDefinition>
{
    #region instance
    public static GFFConsumableItemManager Instance { get; private set; }
    #endregion

    private void Awake()
    {
        Instance = this;

        foreach (var item in consumableList)
        {
            // Entries are keyed by infoPrefabPath, so later lookups that pass an item data's
            // objPath can hit this index without loading from Resources.
            directAccesItemList.Add(item.infoPrefabPath, item);
        }
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    public override ConsumableItemPrefab GetItemPrefabObjectData(string _itemPath)
    {
        ConsumableItemPrefab prefab = null;

        // An index hit is returned as it is, skipping the base method's merge of CSV definitions.
        bool success = directAccesItemList.TryGetValue(_itemPath, out prefab);

        if (!success)
        {
            prefab = base.GetItemPrefabObjectData(_itemPath);
        }

        if (prefab == null)
        {
            return null;
        }

        return prefab;
    }

    public T GetConsumablePrefab<T>(string _itemPath) where T : ConsumableItemPrefab
    {
        // Throws InvalidCastException when the found prefab is not a T; a missing prefab comes
        // back as null.
        T prefab = (T)GetItemPrefabObjectData(_itemPath);

        return prefab;
    }

    #region CSVLOADER
    public override void LoadCSVs()
    {
    }

    #endregion


    #region GENERIC LIST
    public static List<GenericItemData> volatileItems = new List<GenericItemData>();

    #endregion

    #region NEW FUNCTIONS
    public SmartCoroutine CreateItemAsync(ConsumableItemData _item, System.Action<ConsumableItem> _callback, bool _start = true, string _model = "")
    {
        SmartCoroutine coroutine = new SmartCoroutine(CreateItemAsync(_item, _callback, _model), _start);

        return coroutine;
    }

    public Color GetColorForRarity(Rarity _rarity)
    {
        Color insertedColor;

        // NONE maps to the first entry, and values past the end clamp to the last, so with four
        // colors a rarity of 6 reads index 3.
        int rarityIndex = (_rarity != Rarity.NONE) ? (int)_rarity : 0;


        if (rarityIndex >= colorsByRarity.Length)
        {
            rarityIndex = colorsByRarity.Length - 1;
        }

        insertedColor = colorsByRarity[rarityIndex];

        return insertedColor;
    }

    public AudioClip GetSoundForRarity(Rarity _rarity)
    {
        AudioClip insertedSound;

        int rarityIndex = (_rarity != Rarity.NONE) ? (int)_rarity : 0;

        if (rarityIndex >= soundsByRarity.Length)
        {
            rarityIndex = soundsByRarity.Length - 1;
        }

        insertedSound = soundsByRarity[rarityIndex];

        return insertedSound;
    }
    #endregion

    #region GENERIC

    public int GetCosumablePrice(ConsumableItemData itemData)
    {
        ConsumableItemPrefab consumableSO = GetConsumablePrefab<ConsumableItemPrefab>(itemData.objPath);

        // An unknown path is priced at 0 instead of failing.
        return (consumableSO == null) ? 0 : consumableSO.GetConsumableItemDefinition().sellPrice;
    }

    #endregion
}
