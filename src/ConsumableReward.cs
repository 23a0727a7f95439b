/*
 * Grants consumable item rewards into the generic slots of the game's consumable inventory, and
 * checks beforehand whether they fit. CanApplyReward compares the free generic slots with the
 * requested quantity. While the static reserve flag is on, it also reserves slots through the game
 * data. ApplyReward then adds items one by one until space runs out. The flag is shared by all
 * instances and is changed only by the static toggle, which also clears reserved slots.
 */
using UnityEngine;


public class ConsumableReward : RewardSO
{
    public ConsumableItemPrefab itemPrefab;

	private static readonly string STOREHOUSE_FULL_ERROR_KEY = "STOREHOUSE_FULL_ERROR";
    private static bool reserveSpace = false;

    public override void ApplyReward(RewardCollection _reward, string _context, bool _isSavings = false)
    {
        if (itemPrefab != null)
        {
            var inventory = GameFSM.gameData.inventoryConsumable;
            // One item is added per unit. If space runs out midway the remaining units are
            // dropped, e.g. quantity 3 with 2 free slots adds 2.
            for (int i = 0; i < _reward.quantity; i++)
            {
                var consumableItemData = new ConsumableItemData(itemPrefab.infoPrefabPath);
                //If there is not enough space then do not apply more rewards of this type.
                if(!inventory.HasEnoughSpace(SlotType.Generic, 1))
                    break;

                GameFSM.gameData.AddConsumableItem(consumableItemData, true);
            }
        }
    }



    public override string GetResourcesPath()
    {
        return itemPrefab.infoPrefabPath;
    }

    public override string CanApplyReward(RewardCollection _reward, bool _force)
    {
        string blockReason = null;
        var inventory = GameFSM.gameData.inventoryConsumable;
        int freeSpace = inventory.GetFreeSlotsCount(SlotType.Generic);
        bool canApply = false;
        // An unforced check needs room for the whole quantity. A forced check needs just one free
        // slot, since ApplyReward grants whatever fits. A null return means the reward is allowed.
        if(!_force)
        {
            canApply = freeSpace >= _reward.quantity;
            
        }
        else
        {
            canApply = freeSpace > 0;
        }

        if(!canApply)
        {
            var localized = RebornLocalization.Get(itemPrefab.GetConsumableItemDefinition().itemKey);
            blockReason = RebornLocalization.Get(STOREHOUSE_FULL_ERROR_KEY, localized);
        }

        if(reserveSpace)
        {
            // Slots are reserved even when the reward is blocked, capped by the free slots: 5
            // requested with 2 free reserves 2.
            var maxReserveQuantity = Mathf.Min(freeSpace, _reward.quantity);
            for (int i = 0; i < maxReserveQuantity; i++)
            {
                GameFSM.gameData.ReserveSpaceForConsumableItem();
            }
        }

        return blockReason;
    }

    public static void ToggleReserveSpaceWhenCanApplyReward(bool _toggle)
    {
        reserveSpace = _toggle;
        GameFSM.gameData.ClearConsumableReservedSlots();
    }


    public override AudioClip GetAudioClip()
    {
        return GFFConsumableItemManager.Instance.GetSoundForRarity(itemPrefab.GetRarity());
    }
}
