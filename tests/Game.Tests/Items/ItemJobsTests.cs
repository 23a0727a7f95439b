using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The new player's city (NewPlayer) played on to its item buildings by typed commands, once for the item jobs: the
/// league's promotion window closed, the rock cleared for its hard coins, the merchant, armory, forge and storehouse
/// built (the forge's and the storehouse's lessons played), and a merchant's chest bought with those coins and its
/// rewards claimed. Each job goes on in that city, and
/// leaves it with its items and windows closed for the others.
/// </summary>
public class ItemCity
{
    public readonly List<string> Told = new List<string>();
    /// <summary>What the chest gave: the armory's items and the storehouse's, and the hard coins left.</summary>
    public readonly List<string> Weapons, Consumables;
    public readonly int HardCoins;

    public ItemCity()
    {
        NewPlayer.InTheCity();
        // The same draws each run (the chest's weapons), whatever ran before.
        UnityEngine.Random.InitState(22);
        Play(Told, "tap divisionChangeWindow/closeButton", "tap Rock", "tap obstacleSelectedButtons", "tap resourcesButton", "wait 60");
        foreach (string building in new[] { "Merchant", "Armory", "Forge" })
            Build(building);
        // The forge built, its lesson: the lesson's gladius (the armory holds no weapon yet) forged with the four weapons it lends.
        Play(Told, ForgeLesson);
        Build("Storehouse");
        // The builds' experience raised the city a level: its window closed, the storehouse's lesson has its free booster used.
        Play(Told, "tap levelUpWindow/closeButton");
        Play(Told, StorehouseLesson);
        Play(Told, "tap Merchant", "tap specialButton", "tap chestButton", "tap buyButton", "wait 2");
        for (int i = 0; i < 5; i++)
            Play(Told, "tap areaToClickAndOpenChest", "wait 3");
        Play(Told, "screen", "tap claimBtn", "wait 3");
        Weapons = GameFSM.gameData.armory.GetAllItems().Select(item => item.objPath).ToList();
        Consumables = GameFSM.gameData.inventoryConsumable.GetAllItems().Select(item => item.objPath).OrderBy(path => path).ToList();
        HardCoins = GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN);
    }

    public static readonly string[] ForgeLesson =
    {
        "tap nextButton", "tap Forge", "tap specialButton", "tap nextButton", "tap mainItemButton", "tap item/btn", "tap nextButton",
        "tap forgedItem1Button", "tap item/btn", "tap item/btn", "tap item/btn", "tap item/btn", "tap bar/nextButton", "tap nextButton",
        "tap forgeButton", "wait 5", "tap itemDetailInfoWindow/closeButton",
    };

    public static readonly string[] StorehouseLesson =
    {
        "tap nextButton", "tap Storehouse", "tap specialButton", "tap nextButton", "tap useButton", "wait 2",
    };

    /// <summary>The building from the build window's first tab, the entry the screen names it by; its build waited out and tapped.</summary>
    void Build(string _building)
    {
        Build(Told, _building);
    }

    public static void Build(List<string> _told, string _building)
    {
        List<string> screen = new List<string>();
        Play(screen, "tap buildButton", "tap NONE", "screen");
        List<string> entries = screen.Where(line => line.Contains("/ConstructionInfo/buildName:")).ToList();
        int entry = entries.FindIndex(line => line.EndsWith("\"" + _building + "\"")) + 1;
        Play(_told, "tap ConstructionInfo/buildButton#" + entry, "tap okButton", "wait 70", "tap " + _building);
    }

    public static void Play(List<string> _told, params string[] _lines)
    {
        foreach (string line in _lines)
            Program.Command(line, _told.Add);
    }
}

public class ItemJobsTests : IClassFixture<ItemCity>
{
    readonly ItemCity city;
    readonly List<string> told = new List<string>();

    public ItemJobsTests(ItemCity _city)
    {
        city = _city;
    }

    void Play(params string[] _lines)
    {
        told.Clear();
        ItemCity.Play(told, _lines);
    }

    static int Gold { get { return GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD); } }

    /// <summary>How many active objects the last `screen` listed whose path ends with _path.</summary>
    int Shown(string _path)
    {
        return told.Where(line => line.StartsWith("  touch ") || line.StartsWith("  text  "))
            .Select(line => line.Contains(" (") && line.EndsWith(" of them)") ? line : line + " (1 of them)")
            .Where(line => line.Substring(0, line.LastIndexOf(" (")).Split(':')[0].EndsWith(_path))
            .Sum(line => int.Parse(line.Substring(line.LastIndexOf(" (") + 2).Split(' ')[0]));
    }

    [Fact]
    public void TheMerchantsChestIsPaidInHardCoinsItsRewardsShownAndClaimedAndTheFreeVipChestIsRefused()
    {
        Assert.Contains(city.Told, line => line.Contains("ChestRewardsWindow/scroll/content/") && line.EndsWith("nameTxt: \"XP booster\""));
        Assert.Equal(0, city.HardCoins);
        // The chest's two weapons, and the gladius the forge's lesson gave.
        Assert.Equal(3, city.Weapons.Count);
        Assert.Equal(new[] { "Consumables/HealingPotion", "Consumables/XPBooster", "Consumables/XPBooster" }, city.Consumables);

        // Another chest without the coins: the shop opens to sell them, and nothing is bought.
        int items = GameFSM.gameData.armory.GetAllItems().Count;
        Play("tap Merchant", "tap specialButton", "tap chestButton", "tap buyButton", "screen");
        Assert.Contains(told, line => line.StartsWith("  touch GladiatorShopWindow/shopGrp/hardCoinPack0/buyButton"));
        Assert.Equal(items, GameFSM.gameData.armory.GetAllItems().Count);

        // The free chest beside the merchant is for VIP players: one who is not is asked to become one.
        Play("tap GladiatorShopWindow/closeBtn", "tap merchantPreviewWindow/closeButton", "tap merchantWindow/closeButton", "tap VIPChest/jewelery_drop_vip", "screen");
        Assert.Contains("  touch CityHud/Hud/WINDOWS/freeChestForVIPAdvertWindow/yesButton", told);
        Assert.Equal(items, GameFSM.gameData.armory.GetAllItems().Count);
        Play("tap freeChestForVIPAdvertWindow/noButton");
    }

    [Fact]
    public void TheArmorySellsAnItemForItsPriceAndRecoversItForThatPriceOnceItsRecoverTabShows()
    {
        int gold = Gold, items = GameFSM.gameData.armory.GetAllItems().Count;
        // Nothing sold yet: the armory shows no recover tab.
        Play("tap Armory", "tap specialButton", "tap RECOVER", "screen");
        Assert.Contains(told, line => line.StartsWith("No active object is named \"RECOVER\""));
        Assert.Contains("  text  CityHud/Hud/WINDOWS/armoryWindow/capacity: \"Items " + items + "/10\"", told);
        string price = told.First(line => line.Contains("/filledTemplate/price:")).Split('"')[1];

        Play("tap sell#1", "tap RECOVER", "screen");
        Assert.Equal(gold + int.Parse(price), Gold);
        Assert.Equal(items - 1, GameFSM.gameData.armory.GetAllItems().Count);
        Assert.Contains("  text  CityHud/Hud/WINDOWS/armoryWindow/scroll/scrollRect/gridTransform/filledTemplate/price: \"" + price + "\"", told);

        Play("tap sell", "tap armoryWindow/closeButton");
        Assert.Equal(gold, Gold);
        Assert.Equal(items, GameFSM.gameData.armory.GetAllItems().Count);
    }

    [Fact]
    public void AnItemsDetailsFromTheArmoryShowItsStatsAndForgeLevelsAndItsLockKeepsItFromBeingSold()
    {
        int items = GameFSM.gameData.armory.GetAllItems().Count;
        Play("tap Armory", "tap specialButton", "tap infoButton#1", "screen");
        EquipableItemData item = CityHud.Instance.itemDetailInfoWindow.item;
        Assert.Contains("  text  CityHud/Hud/WINDOWS/itemDetailInfoWindow/itemNameTxt: \"" + RebornLocalization.Get(item.objPath.Split('/').Last().ToUpperInvariant()) + "\"", told);
        Assert.Contains("  text  CityHud/Hud/WINDOWS/itemDetailInfoWindow/DAMAGE/statTxt: \"Damage\"", told);
        Assert.Contains("  text  CityHud/Hud/WINDOWS/itemDetailInfoWindow/forgeBar/maxLevelText: \"5\"", told);

        // Locked from its details, the item has no sell button in the armory until it is unlocked.
        Play("tap locked", "tap itemDetailInfoWindow/closeButton", "screen");
        Assert.True(item.locked);
        Assert.Equal(items - 1, Shown("/filledTemplate/sell"));
        Play("tap infoButton#1", "tap locked", "tap itemDetailInfoWindow/closeButton", "screen");
        Assert.Equal(items, Shown("/filledTemplate/sell"));
        Play("tap armoryWindow/closeButton");
    }

    [Fact]
    public void AnEquippedItemsDetailsOpenFromItsGladiatorsSlotWhoseLockedSlotsOpenNothing()
    {
        FighterData gladiator = GameFSM.gameData.fighters.Single();
        int items = GameFSM.gameData.armory.GetAllItems().Count;
        // The HUD's notification that a gladiator can level up opens the residence's gladiators.
        Play("tap Notifications/level/button", "tap Spartacus/btn", "tap helmetItem/btn", "screen");
        // A slot the gladiator's rank has not unlocked yet: its touch opens no list.
        Assert.Contains("  text  CityHud/Hud/WINDOWS/FighterWindow/fighterView/helmetItem/unlockAtLevelTxt: \"Rk.1 Lv.3\"", told);
        Assert.Equal(0, Shown("itemsOverlay/closeBtn"));

        Play("tap rightItem/btn", "screen");
        Assert.Equal(items, Shown("itemsOverlay/scrollFitter/scrollRect/EquipableItems/ONEHAND/" + "Spatha/btn") + Shown("itemsOverlay/scrollFitter/scrollRect/EquipableItems/ONEHAND/Gladius/btn"));
        Play("tap itemsOverlay/scrollFitter/scrollRect/" + GameFSM.gameData.armory.GetAllItems()[0].objPath + "/btn#1", "tap itemsOverlay/closeBtn", "tap rightItem/btn", "screen");
        EquipableItemData equipped = gladiator.GetItem(SlotType.RightWeapon);
        Assert.Equal(items - 1, GameFSM.gameData.armory.GetAllItems().Count);
        Assert.Contains(told, line => line.StartsWith("  text  CityHud/Hud/WINDOWS/FighterWindow/fighterView/itemsOverlay/scrollFitter/scrollRect/" + equipped.objPath + "/equippedText: \"Equipped\""));

        // The equipped entry's info button: the item's details, then back to the gladiator's window.
        int entry = CityHud.Instance.FighterWindow.fighterView.fighterView.itemsOverlay.itemsList.Where(each => each.Item.objPath == equipped.objPath).ToList().FindIndex(each => each.isEquipped) + 1;
        Play("tap itemsOverlay/scrollFitter/scrollRect/" + equipped.objPath + "/infoButton#" + entry, "screen");
        Assert.Contains("  text  CityHud/Hud/WINDOWS/itemDetailInfoWindow/itemNameTxt: \"" + RebornLocalization.Get(equipped.objPath.Split('/').Last().ToUpperInvariant()) + "\"", told);
        Play("tap itemDetailInfoWindow/closeButton", "tap itemsOverlay/scrollFitter/scrollRect/" + equipped.objPath + "/btn#" + entry, "screen");
        Assert.Contains("  touch CityHud/Hud/WINDOWS/FighterWindow/closeButton", told);
        // Touched again, the equipped item goes back to the armory.
        Assert.Null(gladiator.GetItem(SlotType.RightWeapon));
        Assert.Equal(items, GameFSM.gameData.armory.GetAllItems().Count);
        Play("tap itemsOverlay/closeBtn", "tap FighterWindow/closeButton", "tap userFightersWindow/closeButton");
    }

    [Fact]
    public void TheForgeSpendsTheChosenItemsToRaiseTheMainItemsExperienceOnceSomeAreChosen()
    {
        int gold = Gold, items = GameFSM.gameData.armory.GetAllItems().Count;
        List<string> logged = new List<string>();
        Application.logMessageReceived += (message, trace, type) => logged.Add(message);
        Play("tap Forge", "tap specialButton", "tap mainItemButton", "tap btn#1", "tap forgeButton/forgeButton", "screen");
        // No item chosen to forge into it: the forge button is off (the screen lists no touch on it) and the window asks for them.
        Assert.DoesNotContain("  touch CityHud/Hud/WINDOWS/forgeWindow/forgeButton/forgeButton", told);
        Assert.Contains("  text  CityHud/Hud/WINDOWS/forgeWindow/selecSecondaryMessage: \"Choose the items to forge into it\"", told);
        Assert.Equal(items, GameFSM.gameData.armory.GetAllItems().Count);
        EquipableItemData main = CityHud.Instance.forgeWindow.mainItemData;

        // (The lists offer the weapon worth most first: the chest's spatha here, then the gladius its lesson forged and the chest's gladius.)
        Play("tap forgedItem1Button", "tap btn#2", "tap nextButton", "screen");
        Assert.Contains("  text  CityHud/Hud/WINDOWS/forgeWindow/experienceBar/expToSum: \"50\"", told);
        // The slot the lesson's forging filled, filled again: its thumbnail shows this item, none is missing.
        Assert.DoesNotContain(logged, line => line.Contains("Exception"));
        int cost = int.Parse(told.First(line => line.Contains("forgeButton/costs/cost/quantityLabel:")).Split('"')[1]);
        Play("tap forgeButton", "wait 5", "screen");
        Assert.Equal(items - 1, GameFSM.gameData.armory.GetAllItems().Count);
        Assert.Equal(gold - cost, Gold);
        Assert.Equal(50, main.GetXpCurrentLevel());
        Assert.Contains("  text  CityHud/Hud/WINDOWS/forgeWindow/experienceBar/currentExp: \"50/100 \"", told);
        Play("tap forgeWindow/closeButton");
    }

    // The forge's lesson ended with its forging: the forge's window opened and closed again ends it no second time.
    [Fact]
    public void TheForgesLessonOnceEndedIsNotEndedAgainByTheForgesWindowClosing()
    {
        List<System.Type> ended = new List<System.Type>();
        Tutorial.TutorialCompleteDelegate end = _stage => ended.Add(_stage);
        Tutorial.Instance.OnTutorialComplete += end;
        Play("tap Forge", "tap specialButton", "tap forgeWindow/closeButton");
        Tutorial.Instance.OnTutorialComplete -= end;
        Assert.DoesNotContain(typeof(ForgeTutorial), ended);
    }

    [Fact]
    public void TheStorehouseListsTheConsumablesAndABoosterUsedShowsOnTheHudUntilItExpiresAndAnotherOfItsKindAsksFirst()
    {
        Play("tap Storehouse", "tap specialButton", "tap tryUseConsumableButton", "screen");
        Assert.Contains("  text  CityHud/Hud/WINDOWS/storehouseWindow/capacity: \"Items 3/10\"", told);
        // A consumable that is not a booster is used on a gladiator, not here.
        Assert.Contains("  text  CityHud/Hud/ErrorMessage: \"Use it on a gladiator from the gladiator's window\"", told);

        // The storehouse's lesson used its booster: another of its kind asks first, until it expires.
        Play("tap useButton#1", "screen");
        Assert.Contains("  text  CityHud/Hud/WINDOWS/storehouseWindow/boosterConflictWindow/BoosterInfoText: \"+50% XP\"", told);
        Play("tap cancelButton", "tap storehouseWindow/closeButton", "wait 3601", "screen");
        Assert.False(BoosterManager.Instance.CheckIfBoostersAreActive(BoosterType.XP));
        Assert.DoesNotContain("  touch CityHud/Hud/hud/activeBoostersComponent", told);
        Play("tap Storehouse", "tap specialButton", "tap useButton#1", "screen");
        Assert.True(BoosterManager.Instance.CheckIfBoostersAreActive(BoosterType.XP));
        Assert.Contains("  touch CityHud/Hud/hud/activeBoostersComponent", told);
        Play("tap storehouseWindow/closeButton");
        Assert.Equal(new[] { "Consumables/HealingPotion", "Consumables/XPBooster" }, GameFSM.gameData.inventoryConsumable.GetAllItems().Select(each => each.objPath).OrderBy(path => path));
    }
}
