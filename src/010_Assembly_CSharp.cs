/*
 * Builds the game's runtime service objects from prefab references and defines a few data types
 * that go with them. PrefabForInstantiate is serialized data whose fields hold prefabs.
 * InstantiatePrefabs, given the game FSM, clones each non-null prefab and writes the clone back
 * into the same field. Each clone is then parented under the FSM's transform, marked
 * DontDestroyOnLoad, or left at the scene root. Some entries are skipped when an instance already
 * exists, found by FindObjectOfType or a static Instance. GFFResourcesDefinition looks up icon
 * entries by resource type, and CarnivalConfigurator stores a carnival and validates it in two
 * steps.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

[Serializable]
public partial class PrefabForInstantiate
{
	/// <summary>
	/// Prefab reference. InstantiatePrefabs replaces it with the clone it creates, so after that
	/// call this field points at a scene object, not the asset.
	/// </summary>
	public ExperienceModuleGeneric cityExperienceModule;

	public ExperienceModuleGeneric fighterExperienceModule;

	public ExperienceModuleGeneric fighterExperienceModuleOld;

	public ExperienceModuleGeneric fighterExperienceModuleHero;

	public EventSystem eventSystem;

	public UniAndroidPermission uniAndroidPermission;

	public TableExperienceModule clanExperienceModule;

	public ElmeNex.Neuron.GGNeuron neuron;

	public CoroutineTextManager coroutineTextManager;

	public GFFShopManager shop;

	public GladiatorShopWindows shopWindows;

	public GladiatorOffersShopWindows shopOffersWindows;

	public TimeManager timeManager;

	public GFFResourcesManager resourcesManager;

	public FighterManager gladiatorManager;

	public EventTracker eventTracker;

	public CrashControl crashControl;

	public ShopOffersManager shopOffers;

	public PerksManager perksManager;

	public FireBaseGeneralManager fireBaseManager;

	public GFFEquipableItemManager itemManager;

	public GFFConsumableItemManager consumableManager;

	public ThumbnailManager thumbnailManager;

	public MatchsFactory matchsFactory;

	public SkinManager skinManager;

	public GFFAdsManager adsManager;

	public GFFOnlineManager onlineManager;

	public MultiplayerEventsController multiplayerEventsController;

	public OnlineMessagesController onlineMessagesController;

	public CombatSimulator combatSimulator;

	public FacebookLogin facebookLogin;

	public BlockPlayWindow blockPlayWindow;

	public AndroidPermissionWindow permissionWindow;

	public BanWindow banWindow;

	public QualitySettingsConfigurator qualitySettingsConfigurator;

	public AtlasLoader atlasLoader;

	public SyncWindow syncWindow;

	public ForceUpdateWindow forceUpdateWindow;

	public GiftManager giftManager;

	public ImageDownloader imageDownloader;

	public AppsFlyerTrackerCallbacks appsFlyerTrackerCallbacks;

	public GameSparksUnity gameSparksUnity;

	/// <summary>
	/// Unlike the other entries, the prefab field is left untouched. The clone goes into
	/// m_multiplayerManager instead.
	/// </summary>
	public MultiplayerManager m_multiplayerManagerPrefab;

	/// <summary>
	/// Only assigned by InstantiatePrefabs when no MultiplayerManager exists yet; otherwise it
	/// keeps whatever value was serialized.
	/// </summary>
	public MultiplayerManager m_multiplayerManager;

	public SinglePlayerEventsManager singlePlayerEventsManager;

	public BoosterManager boosterManager;

	public ChestRewardGenerator chestRewardGenerator;

	public VisitCityManager visitCityManager;

	public ClanWarsManager clanWarsManager;

	public HardCoinsSavingsController hardCoinsSavingsController;

	public LiveEventManager liveEventManager;

	public LiveEventContentDownloader liveEventContentDownloader;

	public AchievementsManager achievementsManager;

	public RemoteSettingsController m_remoteSettingsController;

	public GFFTaskManager taskManager;

	/// <summary>
	/// Runs the entries in a fixed order, each in its own null-checked block, so an unassigned
	/// prefab is silently skipped. Entries without an existence guard are cloned on every call, and
	/// since each field now holds the clone, a second call clones that clone.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void InstantiatePrefabs(GameFSM _gameFsm)
	{
		// FindObjectOfType only sees active loaded objects, so an existing active
		// CoroutineTextManager prevents a second copy. Renaming drops the "(Clone)" suffix Unity
		// adds to instantiated objects.
		if (coroutineTextManager != null && Object.FindObjectOfType<CoroutineTextManager>() == null)
		{
			coroutineTextManager = Object.Instantiate(coroutineTextManager);
			coroutineTextManager.gameObject.name = "CoroutineTextManager";
		}
		if (shop != null && Object.FindObjectOfType<GFFShopManager>() == null)
		{
			shop = Object.Instantiate(shop);
			shop.gameObject.name = "ShopManager";
		}
		if (shopWindows != null && Object.FindObjectOfType<GladiatorShopWindows>() == null)
		{
			shopWindows = Object.Instantiate(shopWindows);
			shopWindows.gameObject.name = "GladiatorShopWindow";
			// Init is called right after Instantiate, which has already run Awake on the clone if
			// the prefab is active. It only runs for a freshly created window.
			shopWindows.Init();
		}
		if (shopOffersWindows != null && Object.FindObjectOfType<GladiatorOffersShopWindows>() == null)
		{
			shopOffersWindows = Object.Instantiate(shopOffersWindows);
			shopOffersWindows.gameObject.name = "GladiatorOfferShopWindow";
			shopOffersWindows.Init();
		}
		// Uses the type's static Instance instead of a scene search to detect an existing manager.
		if (timeManager != null && TimeManager.Instance == null)
		{
			timeManager = Object.Instantiate(timeManager);
			timeManager.gameObject.name = "TimeManager";
		}
		if (resourcesManager != null && GFFResourcesManager.Instance == null)
		{
			resourcesManager = Object.Instantiate(resourcesManager);
			resourcesManager.gameObject.name = "ResourcesManager";
			// The FSM handler is subscribed only when this call creates the manager. If an
			// instance already existed, no subscription is made here.
			resourcesManager.OnResourcesModified += _gameFsm.HandleOnResourcesModified;
		}
		// No existence guard. Parenting under the FSM transform means the clone moves, deactivates
		// and is destroyed together with the FSM's GameObject.
		if (cityExperienceModule != null)
		{
			cityExperienceModule = Object.Instantiate(cityExperienceModule);
			cityExperienceModule.transform.SetParent(_gameFsm.transform);
		}
		if (clanExperienceModule != null)
		{
			clanExperienceModule = Object.Instantiate(clanExperienceModule);
			clanExperienceModule.transform.SetParent(_gameFsm.transform);
		}
		if (fighterExperienceModule != null)
		{
			fighterExperienceModule = Object.Instantiate(fighterExperienceModule);
			fighterExperienceModule.transform.SetParent(_gameFsm.transform);
		}
		if (gladiatorManager != null)
		{
			gladiatorManager = Object.Instantiate(gladiatorManager);
			gladiatorManager.transform.SetParent(_gameFsm.transform);
		}
		if (eventSystem != null)
		{
			eventSystem = Object.Instantiate(eventSystem);
			eventSystem.transform.SetParent(_gameFsm.transform);
		}
		if (eventTracker != null)
		{
			eventTracker = Object.Instantiate(eventTracker);
			eventTracker.transform.SetParent(_gameFsm.transform);
		}
		if (crashControl != null && Object.FindObjectOfType<CrashControl>() == null)
		{
			crashControl = Object.Instantiate(crashControl);
			crashControl.gameObject.name = "CrashControl";
		}
		if (shopOffers != null)
		{
			shopOffers = Object.Instantiate(shopOffers);
			shopOffers.transform.SetParent(_gameFsm.transform);
		}
		if (perksManager != null)
		{
			perksManager = Object.Instantiate(perksManager);
			perksManager.transform.SetParent(_gameFsm.transform);
		}
		if (neuron != null)
		{
			neuron = Object.Instantiate(neuron);
			neuron.transform.SetParent(_gameFsm.transform);
		}
		if (fireBaseManager != null)
		{
			fireBaseManager = Object.Instantiate(fireBaseManager);
			fireBaseManager.transform.SetParent(_gameFsm.transform);
		}
		if (itemManager != null)
		{
			itemManager = Object.Instantiate(itemManager);
			itemManager.transform.SetParent(_gameFsm.transform);
		}
		if (consumableManager != null)
		{
			consumableManager = Object.Instantiate(consumableManager);
			consumableManager.transform.SetParent(_gameFsm.transform);
		}
		if (thumbnailManager != null)
		{
			thumbnailManager = Object.Instantiate(thumbnailManager);
			thumbnailManager.transform.SetParent(_gameFsm.transform);
		}
		if (matchsFactory != null)
		{
			matchsFactory = Object.Instantiate(matchsFactory);
			matchsFactory.transform.SetParent(_gameFsm.transform);
		}
		if (skinManager != null)
		{
			skinManager = Object.Instantiate(skinManager);
			skinManager.transform.SetParent(_gameFsm.transform);
		}
		if (adsManager != null)
		{
			adsManager = Object.Instantiate(adsManager);
			adsManager.transform.SetParent(_gameFsm.transform);
		}
		if (onlineManager != null)
		{
			onlineManager = Object.Instantiate(onlineManager);
			onlineManager.transform.SetParent(_gameFsm.transform);
		}
		if (multiplayerEventsController != null)
		{
			multiplayerEventsController = Object.Instantiate(multiplayerEventsController);
			multiplayerEventsController.transform.SetParent(_gameFsm.transform);
		}
		if (onlineMessagesController != null)
		{
			onlineMessagesController = Object.Instantiate(onlineMessagesController);
			onlineMessagesController.transform.SetParent(_gameFsm.transform);
		}
		if (combatSimulator != null)
		{
			combatSimulator = Object.Instantiate(combatSimulator);
			combatSimulator.transform.SetParent(_gameFsm.transform);
		}
		// Renamed and parented, with no existence guard.
		if (facebookLogin != null)
		{
			facebookLogin = Object.Instantiate(facebookLogin);
			facebookLogin.gameObject.name = "FacebookLogin";
			facebookLogin.transform.SetParent(_gameFsm.transform);
		}
		if (blockPlayWindow != null)
		{
			blockPlayWindow = Object.Instantiate(blockPlayWindow);
			blockPlayWindow.gameObject.name = "BlockPlayWindow";
			// These windows stay at the scene root, which DontDestroyOnLoad requires. That keeps
			// them alive across scene loads, independent of the FSM.
			Object.DontDestroyOnLoad(blockPlayWindow.gameObject);
		}
		if (permissionWindow != null)
		{
			permissionWindow = Object.Instantiate(permissionWindow);
			permissionWindow.gameObject.name = "PermissionWindow";
			Object.DontDestroyOnLoad(permissionWindow.gameObject);
		}
		if (banWindow != null)
		{
			banWindow = Object.Instantiate(banWindow);
			banWindow.gameObject.name = "BanWindow";
			Object.DontDestroyOnLoad(banWindow.gameObject);
		}
		if (qualitySettingsConfigurator != null && QualitySettingsConfigurator.Instance == null)
		{
			qualitySettingsConfigurator = Object.Instantiate(qualitySettingsConfigurator);
			// Setting a component's name renames its GameObject.
			qualitySettingsConfigurator.name = "QualitySettingsConfigurator";
			qualitySettingsConfigurator.transform.SetParent(_gameFsm.transform);
		}
		if (atlasLoader != null && Object.FindObjectOfType<AtlasLoader>() == null)
		{
			// Not renamed, so the clone keeps Unity's "(Clone)" suffix.
			atlasLoader = Object.Instantiate(atlasLoader);
		}
		if (syncWindow != null)
		{
			syncWindow = Object.Instantiate(syncWindow);
			syncWindow.gameObject.name = "SyncWindow";
			Object.DontDestroyOnLoad(syncWindow.gameObject);
		}
		if (forceUpdateWindow != null)
		{
			forceUpdateWindow = Object.Instantiate(forceUpdateWindow);
			forceUpdateWindow.gameObject.name = "ForceUpdateWindow";
			Object.DontDestroyOnLoad(forceUpdateWindow);
		}
		if (giftManager != null)
		{
			giftManager = Object.Instantiate(giftManager);
			giftManager.gameObject.name = "GiftManager";
			giftManager.transform.SetParent(_gameFsm.transform);
		}
		if (imageDownloader != null)
		{
			imageDownloader = Object.Instantiate(imageDownloader);
			imageDownloader.gameObject.name = "imageDownloader";
			imageDownloader.transform.SetParent(_gameFsm.transform);
		}
		// The nested check has the same effect as combining both conditions: the prefab must be
		// set and no instance may already exist.
		if (appsFlyerTrackerCallbacks != null)
		{
			if (Object.FindObjectOfType<AppsFlyerTrackerCallbacks>() == null)
			{
				appsFlyerTrackerCallbacks = Object.Instantiate(appsFlyerTrackerCallbacks);
				appsFlyerTrackerCallbacks.gameObject.name = "AppsFlyerTrackerCallbacks";
			}
		}
		if (gameSparksUnity != null)
		{
			if (Object.FindObjectOfType<GameSparksUnity>() == null)
			{
				gameSparksUnity = Object.Instantiate(gameSparksUnity);
				gameSparksUnity.gameObject.name = "GameSparksUnity";
			}
		}
		if (m_multiplayerManagerPrefab != null)
		{
			if (Object.FindObjectOfType<MultiplayerManager>() == null)
			{
				// The Instantiate overload with a parent creates the clone directly under the FSM
				// transform. Initialize is called only on this new instance.
				m_multiplayerManager = Object.Instantiate(m_multiplayerManagerPrefab, _gameFsm.transform);
				m_multiplayerManager.gameObject.name = "MultiplayerManager";
				m_multiplayerManager.Initialize();
			}
		}
		if (uniAndroidPermission != null)
		{
			if (Object.FindObjectOfType<UniAndroidPermission>() == null)
			{
				uniAndroidPermission = Object.Instantiate(uniAndroidPermission);
				uniAndroidPermission.gameObject.name = "UniAndroidPermission";
			}
		}
		if (singlePlayerEventsManager != null)
		{
			singlePlayerEventsManager = Object.Instantiate(singlePlayerEventsManager);
			singlePlayerEventsManager.gameObject.name = "SinglePlayerEventsManager";
			singlePlayerEventsManager.transform.SetParent(_gameFsm.transform);
		}
		if (boosterManager != null)
		{
			boosterManager = Object.Instantiate(boosterManager);
			boosterManager.gameObject.name = "BoosterManager";
			boosterManager.transform.SetParent(_gameFsm.transform);
		}
		// Guarded against duplicates like the platform services above, but parented under the FSM
		// like the unguarded managers.
		if (chestRewardGenerator != null)
		{
			if (Object.FindObjectOfType<ChestRewardGenerator>() == null)
			{
				chestRewardGenerator = Object.Instantiate(chestRewardGenerator);
				chestRewardGenerator.transform.SetParent(_gameFsm.transform);
				chestRewardGenerator.gameObject.name = "ChestRewardGenerator";
			}
		}
		if (visitCityManager != null)
		{
			visitCityManager = Object.Instantiate(visitCityManager);
			visitCityManager.gameObject.name = "VisitCityManager";
			visitCityManager.transform.SetParent(_gameFsm.transform);
		}
		if (clanWarsManager != null)
		{
			clanWarsManager = Object.Instantiate(clanWarsManager);
			clanWarsManager.gameObject.name = "ClanWarsManager";
			clanWarsManager.transform.SetParent(_gameFsm.transform);
		}
		if (hardCoinsSavingsController != null)
		{
			hardCoinsSavingsController = Object.Instantiate(hardCoinsSavingsController);
			hardCoinsSavingsController.transform.SetParent(_gameFsm.transform);
			hardCoinsSavingsController.gameObject.name = "HardCoinsSavingsController";
		}
		if (liveEventManager != null)
		{
			liveEventManager = Object.Instantiate(liveEventManager);
			liveEventManager.transform.SetParent(_gameFsm.transform);
			liveEventManager.gameObject.name = "LiveEventManager";
		}
		if (liveEventContentDownloader != null)
		{
			liveEventContentDownloader = Object.Instantiate(liveEventContentDownloader);
			liveEventContentDownloader.transform.SetParent(_gameFsm.transform);
			liveEventContentDownloader.gameObject.name = "LiveEventContentDownloader";
		}
		if (achievementsManager != null)
		{
			achievementsManager = Object.Instantiate(achievementsManager);
			achievementsManager.transform.SetParent(_gameFsm.transform);
			achievementsManager.gameObject.name = "AchievementsManager";
		}
		// The object name differs from the field name. Code looking it up by GameObject name must
		// use "RemoteSettingsManager".
		if (m_remoteSettingsController != null)
		{
			m_remoteSettingsController = Object.Instantiate(m_remoteSettingsController);
			m_remoteSettingsController.transform.SetParent(_gameFsm.transform);
			m_remoteSettingsController.gameObject.name = "RemoteSettingsManager";
		}
	}
}

/// <summary>
/// Plain container of flags and one integer, with no logic. Fields default to false and 0 until
/// assigned.
/// </summary>
public class GameVars
{
	public bool showSubscription;

	public bool freeChestForGlobalLaunchPromotion;

	public int fameClampLeagueEvent;

	public bool winterTheme;
}

/// <summary>
/// ScriptableObject asset mapping resource types to their icon entries.
/// </summary>
public class GFFResourcesDefinition : ScriptableObject
{
	public GFFResourcesIcons[] resourcesArray;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public GFFResourcesIcons GetResource(ResourceTypes _type)
	{
		GFFResourcesIcons[] array = resourcesArray;
		int i = 0;
		while (i < array.Length)
		{
			GFFResourcesIcons resourceIcons = array[i];
			if (resourceIcons.type == _type)
			{
				return resourceIcons;
			}
			i++;
		}
		return null;
	}
}

/// <summary>
/// Serializable concrete closing of the generic collection over ResourceTypes, so Unity can
/// serialize it.
/// </summary>
[Serializable]
public class GFFResourcesCollection : ResourcesCollection<ResourceTypes>
{
	/// <summary>
	/// A parameterless constructor is needed for serialization; it leaves all setup to the base
	/// class.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public GFFResourcesCollection()
	{
	}

	/// <summary>
	/// Forwards type and cost unchanged to the base constructor.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public GFFResourcesCollection(ResourceTypes _type, int _cost) : base(_type, _cost)
	{
	}
}

/// <summary>
/// Concrete non-generic subclasses like this one let Unity serialize the generic base in inspector
/// fields and arrays.
/// </summary>
[Serializable]
public class GFFResourcesIcons : ResourcesIcons<ResourceTypes>
{
}

[Serializable]
public class GFFResourceOptions : ResourcesOptions<ResourceTypes>
{
}

[Serializable]
public class GFFResourcesStepEquation : ResourcesHCStepEquation
{
}

/// <summary>
/// Asset holding one SerializableCarnival, with accessors and a validity check over it.
/// </summary>
public class CarnivalConfigurator : ScriptableObject
{
	[SerializeField]
	private SerializableCarnival carnival;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ConfigureRoulette(string tag, SerializableCarnival carnival)
	{
		if (carnival != null)
		{
			carnival.Configure(tag, out _);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public SerializableCarnival GetCarnival()
	{
		// Returns the stored reference, so callers change the asset's carnival directly.
		return carnival;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetCarnival(SerializableCarnival _carnival)
	{
		// Replaces the stored reference; null is accepted and will make isValid throw.
		carnival = _carnival;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool isValid(out string error)
	{
		error = string.Empty;
		if (!carnival.ConfigureAssets(ref error))
		{
			return false;
		}
		return carnival.ConfigureChest(ref error);
	}
}
