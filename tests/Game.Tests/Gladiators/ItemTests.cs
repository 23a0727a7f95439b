/*
 * These tests turn CSV text into equipable item definitions and check how columns map to fields.
 * They then wrap the definitions in prefabs held by an item manager. Finally they check a
 * fighter's equip rules against class, slot unlock and rank. The data path runs from sheet row to
 * definition, to a prefab keyed by path, to a lookup by the path an EquipableItemData carries, and
 * then to FighterData.CanEquip and AddItem.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ItemTests
{
    /// <summary>
    /// The header is split over two literals: identity, economy and localization columns first,
    /// then the stat columns.
    /// </summary>
    const string Header = "NAME,TYPE,SUBTYPE,Skin,CLASS,Model,Models,Fighters,Metalvl,LootMetalevel,RankNeeded,Rarity,Sell Price,Max Forge Level,LocalizationKey,DescriptionKey,"
        + "DAMAGE,ARMOR,ATTACK,DEFENSE,CRITICAL CHANCE MULTIPLIER,CRITICAL DAMAGE MULTIPLIER,BLEED,STUN,ADD HEALTH,POISON,CRIPPLE,BLINDNESS,ARMOR BREAK\n";

    /// <summary>
    /// The prefab is keyed by infoPrefabPath, the same string EquipableItemData is built with and
    /// GetItemPrefabObjectData looks up.
    /// </summary>
    static EquipableItemPrefab Prefab(string _path, EquipableItemDefinition _def)
    {
        var prefab = new GameObject(_path).AddComponent<EquipableItemPrefab>();
        prefab.infoPrefabPath = _path;
        prefab.equipmentInfo = _def;
        return prefab;
    }

    [Fact]
    public void ASheetRowBecomesAnItemThatOnlyAFighterOfItsClassAndRankEquipsFromTheArmory()
    {
        Engine.Fresh();
        // TYPE, SUBTYPE and Skin appear in lower case for the sword and upper case for the others,
        // and both parse.
        string sheet = Header
            + "Sword,onehand,blunt,normal,,Sword01,,,1,23,1,3,50,5,SWORD_KEY,SWORD_DESC,12,,,,1,1,,,,,,,\n"
            + "Spear,SPEAR,BLUNT,NORMAL,,Spear01,,,1,1,1,1,10,5,SPEAR_KEY,SPEAR_DESC,8,,,,1,1,,,,,,,\n"
            + "Helm,HELMET,BLUNT,GOLD,sword_shield,,H1#H2,A#B,1,1,4,5,70,5,HELM_KEY,HELM_DESC,,3,,,1,1,,,,,,,\n";
        List<string[]> helmetModels;
        List<EquipableItemDefinition> defs = GFFEquipableItemManager.ProcessEquipableItemCSV(new CSVDictionary(sheet), out helmetModels);

        Assert.Equal(3, defs.Count);
        EquipableItemDefinition sword = defs[0], spear = defs[1], helm = defs[2];
        // A onehand TYPE becomes the RightWeapon slot and the SWORD_SHIELD class. The Model column
        // gains a "Weapons/" prefix.
        Assert.Equal(SlotType.RightWeapon, sword.slotType);
        Assert.Equal(FighterTypes.SWORD_SHIELD, sword.canBeUsedBy);
        Assert.Equal("Weapons/Sword01", sword.model.path);
        Assert.Equal(Rarity.R3, sword.rarity);
        // RankNeeded 1 is stored as 0, so the sheet's rank is one higher than minimumRankForEquip.
        // The helm's 4 becomes 3.
        Assert.Equal(0, sword.minimumRankForEquip);
        Assert.Equal(50, sword.sellPrice);
        // DAMAGE 12 fills stats[0], and the empty ARMOR cell gives stats[1] a value of 0.
        Assert.Equal(12f, sword.stats[0].baseValue);
        Assert.Equal(0f, sword.stats[1].baseValue);
        Assert.Empty(sword.damageModifiers);
        Assert.Equal(3, sword.GetRelativeLevel());
        Assert.Equal(FighterTypes.SPEAR, spear.canBeUsedBy);
        Assert.Equal(SlotType.Head, helm.slotType);
        Assert.Equal(GFFEquipableItemManager.Skin.GOLD, helm.skin);
        // With no Model cell, the helm's path is "Helmets/", then its CLASS in upper case, then
        // the first entry of Models.
        Assert.Equal("Helmets/SWORD_SHIELD/H1", helm.model.path);
        // helmetModels holds one array per helmet row. Each entry joins a Fighters name with "#"
        // to the model path at the same position: A with H1, B with H2.
        Assert.Equal(new[] { "A#Helmets/SWORD_SHIELD/H1", "B#Helmets/SWORD_SHIELD/H2" }, helmetModels[0]);

        // The item manager as the scene holds it: prefab lists filled before it wakes.
        var managerObject = new GameObject("Items");
        managerObject.SetActive(false);
        var manager = managerObject.AddComponent<GFFEquipableItemManager>();
        manager.weaponsList = new[] { Prefab("Items/Sword", sword), Prefab("Items/Spear", spear) };
        manager.helmetsList = new[] { Prefab("Items/Helm", helm) };
        // Lists with no items still get empty arrays rather than staying unset.
        manager.utils1List = new EquipableItemPrefab[0];
        manager.utils2List = new EquipableItemPrefab[0];
        manager.scrapList = new EquipableItemPrefab[0];
        manager.specialWeapons = new EquipableItemPrefab[0];
        manager.forgeWildCardItem = Prefab("Items/WildCard", new EquipableItemDefinition { type = EquipableType.FORGEWILDCARD });
        managerObject.SetActive(true);
        Assert.Same(manager, GFFEquipableItemManager.Instance);

        var armory = new Inventory<EquipableItemData>();
        armory.Init(2, true);
        var swordData = new EquipableItemData("Items/Sword");
        var helmData = new EquipableItemData("Items/Helm");
        Assert.True(armory.AddItem(swordData));
        Assert.True(armory.AddItem(helmData));

        // A rank-0 SWORD_SHIELD fighter with an empty unlocks map, so its helmet slot starts
        // locked.
        var fighter = new FighterData(new FighterData.LevelData { rank = 0 })
        {
            type = FighterTypes.SWORD_SHIELD,
            inventory = new Inventory<EquipableItemData>(),
            unlocks = new Dictionary<UnlockTypes, int>(),
        };
        fighter.InitializeInventory();

        Assert.True(fighter.CanEquip(manager.GetItemPrefabObjectData(swordData.objPath)));
        Assert.False(fighter.CanEquip(manager.GetItemPrefabObjectData("Items/Spear")));   // another class
        Assert.False(fighter.CanEquip(manager.GetItemPrefabObjectData(helmData.objPath))); // helmet slot locked
        // Unlocking the helmet leaves only the rank check: the helm needs rank 3, and the fighter
        // has rank 0.
        fighter.unlocks[UnlockTypes.Helmet] = 0;
        Assert.False(fighter.CanEquip(manager.GetItemPrefabObjectData(helmData.objPath))); // rank 4 needed

        // Equipping moves the item out of the armory into the fighter's slot of its type.
        armory.RemoveItem(swordData, false);
        Assert.True(fighter.AddItem(swordData));
        Assert.Same(swordData, fighter.GetItem(SlotType.RightWeapon));
        Assert.Null(fighter.GetItem(SlotType.Head));
        Assert.Null(armory.FindItem(swordData.id));
        Assert.False(fighter.AddItem(new EquipableItemData("Items/Sword"))); // the right hand is taken
    }
}
