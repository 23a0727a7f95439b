/*
 * These tests exercise Inventory<T> in four separate scenarios. The first covers typed slots with
 * a Generic fallback and an overflow queue that refills a freed slot. The second covers an
 * armory's capacity for a level past its table. The third covers a fixed-size inventory without
 * overflow, where reserved slots count as taken. The fourth covers recovering a removed item by
 * id. Each inventory test builds and initializes its own inventory, so they share no state.
 */
using System.Collections.Generic;
using Xunit;

public class InventoryTests
{
    [Fact]
    public void AFullInventoryQueuesInOverflowAndAFreedSlotOfTheSameTypeTakesTheQueuedItem()
    {
        var inventory = new Inventory<EquipableItemData>();
        inventory.Init(new Dictionary<SlotType, int> { { SlotType.RightWeapon, 1 }, { SlotType.Generic, 1 } }, true);
        var sword = new EquipableItemData("Items/Sword");
        var helm = new EquipableItemData("Items/Helm");
        var axe = new EquipableItemData("Items/Axe");
        var added = new List<ItemSlot<EquipableItemData>>();
        inventory.OnItemAdded += slot => added.Add(slot);

        Assert.True(inventory.AddItem(sword, SlotType.RightWeapon));
        Assert.True(inventory.AddItem(helm, SlotType.Head));      // only the generic slot takes it
        Assert.False(inventory.HasEnoughSpace(SlotType.RightWeapon));
        Assert.True(inventory.AddItem(axe, SlotType.RightWeapon)); // no room: overflow
        // OnItemAdded also fires for the overflowed axe, with a slot typed RightWeapon, even
        // though no real slot was free.
        Assert.Equal(new[] { SlotType.RightWeapon, SlotType.Generic, SlotType.RightWeapon }, added.ConvertAll(s => s.type).ToArray());
        Assert.Equal(2, inventory.GetAllItems().Count);
        // Without the flag, GetAllItems counts only slotted items (2). Passing true adds the
        // overflow, giving 3.
        Assert.Equal(3, inventory.GetAllItems(true).Count);
        Assert.Same(axe, inventory.FindItem(axe.id));

        // Freeing the RightWeapon slot pulls the queued axe into it and empties the overflow. The
        // removed sword goes to the recover list.
        inventory.RemoveItem(sword);
        Assert.Same(axe, inventory.FindSlot(axe.id).itemData);
        Assert.Equal(SlotType.RightWeapon, inventory.FindSlot(axe.id).type);
        Assert.Empty(inventory.GetAllOverflowItems());
        Assert.Same(sword, Assert.Single(inventory.GetAllRecoverItems()));
    }

    [Fact]
    public void TheArmorysCapacityForALevelPastItsLastIsItsLastLevelsCapacity()
    {
        Engine.Fresh();
        var property = new UnityEngine.GameObject("ArmoryTask").AddComponent<ArmoryTaskProperty>();
        // One capacity per level, with two entries, so level 3 lies past the table.
        property.maxItemsAllowed = new[] { 2, 3 };
        var armory = new UnityEngine.GameObject("Armory").AddComponent<Armory>();
        armory.enabled = false;
        armory.buildTaskPropertyDefault = property;
        // The expected value comes from GetMaxLevelCapacity rather than a literal, so it follows
        // whatever that method reads from the table.
        Assert.Equal(armory.GetMaxLevelCapacity(), armory.GetItemCapacity(3));
    }

    [Fact]
    public void WithoutOverflowAFullInventoryDropsTheItemAndReservedSlotsCountAsTaken()
    {
        var inventory = new Inventory<ConsumableItemData>();
        // Two slots with overflow off, so once both are full, AddItem returns false and drops the
        // item.
        inventory.Init(2, false);
        var potion = new ConsumableItemData("Consumables/Potion");
        var scroll = new ConsumableItemData("Consumables/Scroll");
        var extra = new ConsumableItemData("Consumables/Extra");

        Assert.True(inventory.AddItem(potion));
        // A reserved slot holds no item yet makes HasEnoughSpace false with only one of two slots
        // filled. ClearAllReservedSlots releases it.
        inventory.ReserveSlot(SlotType.Generic);
        Assert.False(inventory.HasEnoughSpace(SlotType.Generic));
        inventory.ClearAllReservedSlots();
        Assert.True(inventory.HasEnoughSpace(SlotType.Generic));
        Assert.True(inventory.AddItem(scroll));
        Assert.False(inventory.AddItem(extra));
        Assert.Null(inventory.FindItem(extra.id));
        // The dropped item is in neither the slots nor the overflow.
        Assert.Empty(inventory.GetAllItems(true).FindAll(i => i == extra));

        inventory.RemoveItem(potion.id);
        Assert.Null(inventory.FindItem(potion.id));
        Assert.True(inventory.HasEnoughSpace(SlotType.Generic));
    }

    [Fact]
    public void ARemovedItemIsRecoveredByItsId()
    {
        var inventory = new Inventory<ConsumableItemData>();
        inventory.Init(1, true);
        var potion = new ConsumableItemData("Consumables/Potion");
        inventory.AddItem(potion);
        inventory.RemoveItem(potion.id);
        Assert.Null(inventory.FindItem(potion.id));

        // Recovering by id makes the item findable again and takes it off the recover list.
        inventory.RecoverItem(potion.id);
        Assert.Same(potion, inventory.FindItem(potion.id));
        Assert.Empty(inventory.GetAllRecoverItems());
    }
}
