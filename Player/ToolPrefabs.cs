using System.Linq;
using UnityEngine;

// The Splash scene's prefabs that the saves, blocked play and the developer tools read, art blank: the sync window the
// online boot shows on coming back to the game, the online manager's concurrent-login window, and the item manager's
// lists of weapons and consumables (the developer's items and consumables windows list them).
public static partial class Scenes
{
    static void ToolPrefabs(GameFSM _game)
    {
        _game.prefabs.syncWindow = EngineLoop.CreatePrefab("syncWindow").AddComponent<SyncWindow>();
        Art(_game.prefabs.syncWindow);
        _game.prefabs.onlineManager.concurrentLoginConflictWindow = Child<ConcurrentLoginConflictWindow>(_game.prefabs.onlineManager);
        Art(_game.prefabs.onlineManager.concurrentLoginConflictWindow);
        // Active in the prefab, as a window is in its scene: it hides itself as it wakes, until it is opened.
        _game.prefabs.onlineManager.concurrentLoginConflictWindow.gameObject.SetActive(true);
        GFFEquipableItemManager items = (GFFEquipableItemManager)_game.prefabs.itemManager;
        if (items.weaponsList.Length == 0)
            items.weaponsList = new[] { "Gladius", "Spatha" }.Select(name => Resources.Load<EquipableItemPrefab>("EquipableItems/ONEHAND/" + name)).ToArray();
        // The heroes (their table; a hero has the look and stats of the sword and shield's class) and their unlocks' tables.
        FighterManager fighters = _game.prefabs.gladiatorManager;
        FighterManager.GladiatorClass sword = fighters.gladiatorTypesArray[0];
        if (!fighters.gladiatorTypesArray.Any(type => type.gladiatorType == FighterTypes.HERO))
            fighters.gladiatorTypesArray = fighters.gladiatorTypesArray.Concat(new[] { new FighterManager.GladiatorClass
                { gladiatorType = FighterTypes.HERO, statsWrapper = sword.statsWrapper, prefabsCollection = sword.prefabsCollection } }).ToArray();
        if (fighters.heroesUnlocks == null)
            fighters.heroesUnlocks = Resources.Load<HeroFightersUnlocks>("Fighters/HeroesUnlocks");
        foreach (HeroFigtherSO hero in fighters.heroesUnlocks.heroes.Where(hero => hero.stats == null))
            hero.stats = sword.statsWrapper.gameObject;
        if (fighters.heroUnlocksTable == null)
        {
            fighters.heroUnlocksTable = ScriptableObject.CreateInstance<UnlocksTableSO>();
            fighters.heroUnlocksTables = new[] { fighters.heroUnlocksTable };
        }
        GFFConsumableItemManager consumables = (GFFConsumableItemManager)_game.prefabs.consumableManager;
        if (consumables.consumableList == null || consumables.consumableList.Length == 0)
            consumables.consumableList = new[] { "HealingPotion", "XPBooster" }.Select(name => Resources.Load<ConsumableItemPrefab>("Consumables/" + name)).ToArray();
    }
}
