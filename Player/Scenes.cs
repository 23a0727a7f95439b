using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

// The scenes' root objects, as the Unity player would create them from the scene files: the real classes with
// the components their scripts fetch, and their serialized fields set. No art: what is not set stays empty.
public static class Scenes
{
    static readonly string[] Managers =
    {
        "timeManager", "resourcesManager", "thumbnailManager", "achievementsManager", "onlineManager", "eventTracker",
        "eventSystem", "qualitySettingsConfigurator", "shop", "shopOffers", "liveEventManager", "m_remoteSettingsController",
        "matchsFactory", "crashControl", "blockPlayWindow", "forceUpdateWindow", "banWindow", "taskManager", "neuron",
        "uniAndroidPermission", "gladiatorManager", "itemManager", "consumableManager", "skinManager", "gameSparksUnity",
        "cityExperienceModule", "fighterExperienceModule", "fighterExperienceModuleOld", "fighterExperienceModuleHero",
        "clanExperienceModule",
    };

    public static readonly string[] BuildOrder = { "Splash", "City", "WorldMap", "ClanWarsMap" };

    public static void Build(string _scene)
    {
        switch (_scene)
        {
            case "Splash":
                Splash();
                break;
        }
    }

    /// <summary>The first scene: the GameFSM object and the prefabs its fields point at.</summary>
    static void Splash()
    {
        GameObject root = new GameObject("GameFSM");
        root.AddComponent<SaveGameManager>();
        DoNewVersionOperations versions = root.AddComponent<DoNewVersionOperations>();
        versions.oldLeagueEvent = ScriptableObject.CreateInstance<LeagueEvent>();
        versions.newLeagueEvent = ScriptableObject.CreateInstance<LeagueEvent>();
        root.AddComponent<LocalNotificationsManager>();
        root.AddComponent<HelpShiftManager>();
        root.AddComponent<SoundManager>();
        GameFSM game = root.AddComponent<GameFSM>();
        game.gamePWD = "save-games-key";
        game.gameVersion = "1.0.0";
        game.compatibilityVersion = 1;
        game.enableSaveGame = true;
        game.loadingState.isLoadingState = true;

        // The manager prefabs the scene points at: one prefab asset a field, holding that component.
        foreach (string name in Managers)
        {
            FieldInfo field = typeof(PrefabForInstantiate).GetField(name);
            field.SetValue(game.prefabs, EngineLoop.CreatePrefab(name).AddComponent(field.FieldType));
        }
        game.prefabs.timeManager.gameObject.AddComponent<UnbiasedTime>();
        game.prefabs.itemManager.forgeWildCardItem = EngineLoop.CreatePrefab("forgeWildCardItem").AddComponent<EquipableItemPrefab>();
        game.prefabs.onlineManager.gameObject.AddComponent<InternetConnectionChecker>();
        game.prefabs.onlineManager.gameObject.AddComponent<GameSparksManager>();
        game.prefabs.resourcesManager.gameObject.AddComponent<OrbManager>();
        game.prefabs.thumbnailManager.gameObject.AddComponent<Camera>();
        game.prefabs.thumbnailManager.gameObject.AddComponent<ThumbnailsCache>();
    }
}
