/*
 * Handles storage slots for armory and consumable buildings. When a task on a building completes,
 * it adds the slot count listed for the building's current level to the game data, as consumable
 * or armory slots depending on `isConsumableStorage`. The two total-slot methods add up the
 * per-level entries in `maxItemsAllowed` and then add the matching initial capacity constant from
 * `GameFSM`.
 */
using UnityEngine;

public partial class ArmoryTaskProperty : BuildingTaskProperty
{
    public override void DoTaskAction(Reborn.TaskManaging.Task<TaskTypes> _task)
    {
        // The base action runs first. For upgrade tasks it calls `IncreaseBuildingLevel`, so the
        // level read below is the level after that call.
        base.DoTaskAction(_task);
        Building building = _task.GetTarget() as Building;
        if (building == null) return;

        // Level 1 maps to index 0. Any level outside the table adds no slots.
        if (building.GetLevel() - 1 >= 0 && building.GetLevel() - 1 < maxItemsAllowed.Length)
        {
            if (isConsumableStorage) {
                GameFSM.gameData.AddConsumableSlots(maxItemsAllowed[building.GetLevel() - 1]);
            }
            else {
                GameFSM.gameData.AddArmorySlots(maxItemsAllowed[building.GetLevel() - 1]);
            }
        }


    }

    public int GetTotalSlotsForLevel(int _level)
    {
        int slots = 0;
        // Levels above the table size are clamped to the table length. With `maxItemsAllowed` =
        // {2,3,4}, level 5 sums all three entries to 9 and then adds the initial capacity. Level 0
        // or a negative level sums nothing.
        if (_level > maxItemsAllowed.Length){
            _level = maxItemsAllowed.Length;
        }

        for (int i = 0; i < _level; i++)
        {
            slots += maxItemsAllowed[i];
        }

        int extraSlots = 0;
        if (isConsumableStorage) {
            extraSlots = GameFSM.INITIAL_CONSUMABLES_CAPACITY;
        }
        else {
            extraSlots = GameFSM.INITIAL_ARMORY_CAPACITY;
        }

        return slots + extraSlots;
    }

    public int GetTotalSlotsForLevelTest(int _level)
    {
        int slots = 0;        
        // This variant clamps to `Length - 1`, so at most the first `Length - 1` entries are
        // summed. With {2,3,4}, level 3 becomes 2 and gives 5 plus the initial capacity.
        if (_level >= maxItemsAllowed.Length)  _level = maxItemsAllowed.Length - 1;
        for (int i = 0; i < _level; i++)
        {
            slots += maxItemsAllowed[i];
        }
        
        int extraSlots = 0;
        if (isConsumableStorage)        
            extraSlots = GameFSM.INITIAL_CONSUMABLES_CAPACITY;
        else        
            extraSlots = GameFSM.INITIAL_ARMORY_CAPACITY;
        
        slots += extraSlots;
        
        return slots;
    }
}
