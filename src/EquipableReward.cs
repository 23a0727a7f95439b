/*
 * Grants equipment rewards, sending forge wildcards straight to the game data and other items into
 * the armory under their own slot type. CanApplyReward skips all checks for wildcards. Otherwise
 * it compares the free slots of the item's slot type with the quantity and builds a localized
 * full-armory message when there are too few. It also reserves slots while the static flag is on.
 * ApplyReward follows the same split, stopping at the first armory item that does not fit.
 */
using UnityEngine;

public class EquipableReward : RewardSO
{
    public EquipableItemPrefab itemPrefab;

	private static readonly string ARMORY_FULL_ERROR_KEY = "ARMORY_FULL_ERROR";
    private static bool reserveSpace = false;

    public override void ApplyReward(RewardCollection _reward, string _context, bool _isSavings = false)
    {
        if(itemPrefab != null)
        {
            var armory = GameFSM.gameData.armory;
            for (int i = 0; i < _reward.quantity; i++)
            {
                var equipmentData = new EquipableItemData(itemPrefab.infoPrefabPath);

                // Wildcards bypass the armory space check, so every requested unit is added.
                if(itemPrefab.equipmentInfo.isForgeWildCard)
                {
                    GameFSM.gameData.AddForgeWildcard(equipmentData, itemPrefab.equipmentInfo.slotType, true);
                }
                else
                {
                    if(armory.HasEnoughSpace(itemPrefab.equipmentInfo.slotType, 1))
                        GameFSM.gameData.AddArmoryItem(equipmentData, itemPrefab.equipmentInfo.slotType, true);
                    else
                        break; //If there is not enough space then do not apply more items of this type.
                }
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
        // Wildcards are never blocked and reserve no armory slots.
        if (itemPrefab.equipmentInfo.isForgeWildCard)
            return blockReason;

        var armory = GameFSM.gameData.armory;
        var freeSlotsCount = armory.GetFreeSlotsCount(itemPrefab.equipmentInfo.slotType);
        bool hasFreeSpace = false;

        if(!_force)
        {
            // An unforced check needs room for every unit, while a forced check needs one free
            // slot. For example, 4 requested with 1 free passes only when forced, and ApplyReward
            // then adds 1.
            hasFreeSpace = freeSlotsCount >= _reward.quantity;
        }
        else
        {
            hasFreeSpace = freeSlotsCount > 0;
        }
        
        if(!hasFreeSpace)
		{
            blockReason = RebornLocalization.Get(ARMORY_FULL_ERROR_KEY, itemPrefab.equipmentInfo.GetLocalizedName());
		}
        
        if(reserveSpace)
        {
            // As with consumables, reservation runs even when the reward is blocked, and it is
            // capped by the free slot count.
            var maxReserveQuantity = Mathf.Min(freeSlotsCount, _reward.quantity);
            for (int i = 0; i < maxReserveQuantity; i++)
            {
                GameFSM.gameData.ReserveSpaceForArmoryItem();
            }
        }

        return blockReason;
    }

    public static void ToggleReserveSpaceWhenCanApplyReward(bool _toggle)
    {
        reserveSpace = _toggle;
        // Clearing on every toggle drops reservations made under the previous setting.
        GameFSM.gameData.ClearArmoryReservedSlots();
    }

    public override AudioClip GetAudioClip()
    {
        return GFFEquipableItemManager.Instance.GetSoundForRarity(itemPrefab.GetRarity());
    }
}
