/*
 * Builds and tears down the city scene, and answers lookups over its entities. Awake runs first:
 * it registers the singleton, finds scene objects, builds the FSM and the list of usable building
 * prefabs, lays out the grid and obstacles, sets ambient lighting and subscribes to static events.
 * Initialize runs later and depends on fields Awake filled, such as cityCameraBehaviour and
 * captureInstance. It binds the city data, removes cleared obstacles, spawns special and saved
 * buildings and fighters, recomputes cached totals and finally enters idleState. OnDestroy undoes
 * the subscriptions, and the remaining methods search cityEntities or buildingsInsideCity.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using GameSparks.Core;
using ElmeNex.Neuron;
using Facebook.Unity;
using Reborn.TaskManaging;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Rendering;

public partial class CityManager : MonoBehaviour
{
	/// <summary>
	/// Unity calls Awake once per instance, before Initialize, so anything Initialize reads from
	/// scene lookups or instantiated helpers is prepared here.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        // Reset so CheckForAutomaticWindowsCoroutine keeps waiting until Initialize sets the flag
        // again.
        isCityInitialized = false;

        Instance = this;

        Blackboard.Instance.Initialize();

        GridManager = FindObjectOfType<GFFGridManager>();
        cityCameraBehaviour = FindObjectOfType<CameraBehaviour>();
        eventSystem = FindObjectOfType<UnityEngine.EventSystems.EventSystem>();

        // A ScreenResolutionChanger is added only when none exists under the main camera, counting
        // inactive children, so the camera never gets a second one.
        if (Camera.main != null && Camera.main.gameObject.GetComponentsInChildren<ScreenResolutionChanger>(true).Length == 0)
        {
            ScreenResolutionChanger screenResolutionController = Instantiate(screenResolutionChanger);
            float resolutionMultiplier = QualitySettingsConfigurator.Instance.resolutionMultiplier;

            // A zero or negative multiplier falls back to 1; for example, 0 becomes 1 and 0.75 is
            // kept.
            if (resolutionMultiplier <= 0)
            {
                resolutionMultiplier = 1;
            }

            screenResolutionController.Initialize(Camera.main, resolutionMultiplier);
        }

        SoundManager.Instance.PlayMusic(mainMusic);

        Fsm = FSM.CreateFSM(this);

        // Initialize switches to idleState at its end; until then no state is entered from here.
        Fsm.AddFSMState(idleState, selectBuildingState, movingState, selectObstacleState, minigameState);

        var buildings = new List<Building>();
        var excludedBuildings = new List<Building>();

        buildings.AddRange(Resources.LoadAll<Building>("Buildings/Logic"));

        // Excluded prefabs are gathered first and removed in a second loop, because removing from
        // a List inside its own foreach throws InvalidOperationException.
        foreach (Building building in buildings)
        {
            // A prefab is dropped if its Building component is disabled or its GameObject is
            // inactive; only the rest reach availableBuildings.
            if (!building.enabled || !building.gameObject.activeSelf)
            {
                excludedBuildings.Add(building);
                continue;
            }
        }

        foreach (Building building in excludedBuildings)
        {
			
            buildings.Remove(building);
			
			
        }

        availableBuildings = buildings.ToArray();

        buildings = null;
        excludedBuildings = null;

        // The field holding the prefab is overwritten with the scene instance, so Setup and later
        // use act on the copy, not on the asset.
        movingBuildingArrows = Instantiate(movingBuildingArrows);
        movingBuildingArrows.Setup(transform, GridManager.squareSize);

        movingBuildingGrid = Instantiate(movingBuildingGrid);

        movingStatueGrid = Instantiate(movingStatueGrid);
        movingBuildingGrid.Setup(transform, GridManager.squareSize);
        movingStatueGrid.Setup(transform, GridManager.squareSize);

        // A projector's orthographicSize is half the covered height, so half of squareSize makes
        // the projection span one grid square.
        gridProjector.orthographicSize = (GridManager.squareSize * 0.5f);
        gridProjector.gameObject.SetActive(false);

        // The grid has to exist before obstacles are placed into it below.
        GridManager.CreateGrid();

        GameObject[] obstacles = GameObject.FindGameObjectsWithTag("CityObstacle");

        for (int i = 0; i < obstacles.Length; i++)
        {
            GameObject obstacle = obstacles[i];
            // Each object tagged CityObstacle is expected to carry a CityObstacle component, whose
            // xSize and ySize give its footprint in the grid.
            CityObstacle obstacleComponent = obstacle.GetComponent<CityObstacle>();

            GridManager.PlaceObjectInGrid(obstacleComponent.transform, new Vector2(obstacleComponent.xSize, obstacleComponent.ySize), 0.01f,true);
        }

        GFFOnlineManager.Instance.AddOnlineMessageCallback(OnOnlineMessageReceive);

        // Trilight ambient lighting blends the three serialized sky, equator and ground colours.
        RenderSettings.ambientMode = AmbientMode.Trilight;
        RenderSettings.ambientSkyColor = skyColor;
        RenderSettings.ambientEquatorColor = equatorColor;
        RenderSettings.ambientGroundColor = groundColor;

        GameObject captureObject = Instantiate(capturePrefab, transform);
        captureInstance = captureObject.GetComponent<ClanBannerCapture>();

        // These are static events, so each subscription is removed again in OnDestroy; otherwise
        // they would keep calling into a destroyed instance.
        GameFSM.SceneInitialized += GameFSM_SceneInitialized;
        GameFSM.OnOnlineInitialized += OnOnlineInitializedHanler;
        OnlineMessagesController.OnNewAutomaticallyShowedMessage += OnNewAutomaticallyShowedMessage;
        GFFOnlineManager.OnAuthenticated += SetTerrainDependsOnLiveData;

        // Called once directly with null, so terrain is set up without waiting for the first
        // OnAuthenticated event.
        SetTerrainDependsOnLiveData(null);
    }

    /// <summary>
    /// Mirrors the subscriptions made in Awake and Initialize and clears the singleton reference.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnDestroy()
    {

        // Drops every listener of OnAddXp.
        OnAddXp = null;

        GameFSM.SceneInitialized -= GameFSM_SceneInitialized;
        GameFSM.OnOnlineInitialized -= OnOnlineInitializedHanler;
        OnlineMessagesController.OnNewAutomaticallyShowedMessage -= OnNewAutomaticallyShowedMessage;
        GFFOnlineManager.OnAuthenticated -= SetTerrainDependsOnLiveData;

        // Guarded because the task manager or online manager singletons may no longer exist during
        // teardown.
        if (TaskManager<TaskTypes>.Instance != null)
        {
            TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleOnTaskComplete;
            TaskManager<TaskTypes>.Instance.OnTaskAdded -= HandleOnTaskAdded;
        }

        if (GFFOnlineManager.Instance != null)
        {
            GFFOnlineManager.Instance.RemoveOnlineMessageCallback(OnOnlineMessageReceive);
        }

        Instance = null;
    }

    /// <summary>
    /// When _cityData is null the city uses GameFSM.gameData. Needs Awake to have run, since it
    /// uses captureInstance, cityCameraBehaviour and the grid.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Initialize(GameData _cityData = null)
    {
        cityCameraRT = ScreenResolutionChanger.RtCamera;

        // Analytics is initialized only once; debug builds and the developer menu use the Testing
        // environment, everything else Production.
        if (!GGNeuron.Instance.IsNeuronAvailable())
        {
            string userId = GameFSM.userSaveGame.GetUserInfo().GetUserId(false);

            if (Debug.isDebugBuild || DeveloperMenu.DeveloperMenuEnabled)
            {
                GGNeuron.Instance.Initialize(AnalyticsPlatform.GoogleAnalytics, userId, GGNeuronEnvironment.Testing);
            }
            else
            {
                GGNeuron.Instance.Initialize(AnalyticsPlatform.GoogleAnalytics, userId, GGNeuronEnvironment.Production);
            }
        }

        if (_cityData == null)
        {
            cityData = GameFSM.gameData;
        }
        else
        {
            cityData = _cityData;
        }

        // Removing before adding keeps each handler attached once even if Initialize runs again;
        // removing a handler that is not attached does nothing.
        TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleOnTaskComplete;
        TaskManager<TaskTypes>.Instance.OnTaskAdded -= HandleOnTaskAdded;
        TaskManager<TaskTypes>.Instance.OnTaskComplete += HandleOnTaskComplete;
        TaskManager<TaskTypes>.Instance.OnTaskAdded += HandleOnTaskAdded;
		
		// Restores the camera position that ExitScene stored on the Blackboard.
		CameraBehaviour.Instance.Initialize(Blackboard.Instance.cityCamPos);

        GameObject[] obstacles = GameObject.FindGameObjectsWithTag("CityObstacle");

        for (int i = 0; i < obstacles.Length; i++)
        {
            GameObject obstacle = obstacles[i];
            CityObstacle obstacleCity = obstacle.GetComponent<CityObstacle>();

            // Obstacles were placed in the grid by Awake; here they are removed if the city state
            // asks for all to be removed or the data records that id as removed.
            if (GameFSM.Instance.cityState.removeAllObstacles || cityData.IsObstacleRemoved(obstacleCity.GetId()))
            {
                RemoveObstacle(obstacleCity, 0, true);
            }
        }

        for (int i = 0; i < specialBuildings.Count; i++)
        {
            Building specialBuilding = Instantiate(specialBuildings[i].building);
            Transform buildP = specialBuildings[i].positioToBuild;

            // The instance has no parent, so setting localPosition and localRotation from the
            // target's world values puts it exactly at positioToBuild.
            specialBuilding.transform.localPosition = new Vector3(
                buildP.position.x,
                buildP.position.y,
                buildP.position.z
            );

            specialBuilding.ManuallyInitializeBuilding(specialBuilding.name);

            specialBuilding.transform.localRotation = new Quaternion(
                buildP.rotation.x,
                buildP.rotation.y,
                buildP.rotation.z,
                buildP.rotation.w
            );

            // Turning the object off and on again makes Unity run OnDisable and OnEnable on its
            // components after the manual setup.
            specialBuilding.gameObject.SetActive(false);
            specialBuilding.gameObject.SetActive(true);
        }

        // Set before saved buildings are spawned, so a waiting CheckForAutomaticWindowsCoroutine
        // can continue from the next frame on.
        isCityInitialized = true;

        CheckIfThereIsACarnival();

        var buildings = cityData.GetAllBuildings();

        foreach (KeyValuePair<string, BuildingData> keyValuePair in buildings)
        {
            Building building = null;

            // Entries whose key is already in cityEntities are skipped, so a repeated Initialize
            // does not create a building twice.
            if (cityEntities.ContainsKey(keyValuePair.Key))
            {
                continue;
            }
            else
            {
                building = InstantiateBuilding(keyValuePair.Value.originalPrefab, keyValuePair.Value.GetPosition(), false);
            }

            if (building != null)
            {
                // If the building did not end up at the saved position, the saved data is updated
                // to where it actually stands.
                if (building.transform.position != keyValuePair.Value.GetPosition())
                {
                    keyValuePair.Value.SetPosition(building.transform.position);
                }

                building.InitializeBuilding(keyValuePair.Value);
                AddBuilding(building, false);
                buildingListForItegrityCheck.Add(building);

                // Only the building whose original prefab name matches headQuarter moves the
                // camera onto itself.
                if (building.GetOriginalPrefabName() == headQuarter.GetOriginalPrefabName())
                {
                    cityCameraBehaviour.GoTo(building.transform.position, 0.5f);
                }
            }
        }

        RefreshAllStatues();

        foreach (var fighterData in cityData.fighters)
        {
            AddGladiator(fighterData, false);
        }

        // Fame, production and capacity are recomputed only after all buildings and fighters have
        // been added.
        CalculateFame();

        CacheProduction();

        CacheCapacity();

        // Listeners of OnEndedInitialization run once the cached totals are ready, and before
        // isSetup is set.
        if (OnEndedInitialization != null)
        {
            OnEndedInitialization();
        }
        isSetup = true;

        // In spectator mode every building's signboard updates are turned off.
        if (GameFSM.Instance.isSpectator)
		{
			foreach (Building building in buildingsInsideCity)
			{
				building.ToggleUpdateSignboard(false);
			}
		}

        string bannerBase64 = cityData.bannerBase64;

        // A spectator sees spectatorBanner when it is non-empty; otherwise the city's own
        // bannerBase64 is captured.
        if (GameFSM.Instance.isSpectator && !string.IsNullOrEmpty(GameFSM.Instance.spectatorBanner))
        {
            bannerBase64 = GameFSM.Instance.spectatorBanner;
        }

        captureInstance.SetDataAndCapture(bannerBase64);

        IsInitialized = true;

        if (cityClanBanner != null)
        {
            cityClanBanner.CheckIfActivationIsNeeded();
        }

        if (GameFSM.gameData.isOrbsRequestActive)
        {
            // Worked example: a request made 12 hours earlier is 0.5 days old, above
            // 0.4583333134651184, so it is closed and the orbRequests entry is fetched.
            if ((TimeManager.Instance.GetServerTime() - GameFSM.gameData.orbsRequestDate).TotalDays > 0.4583333134651184)
            {
                GameFSM.gameData.isOrbsRequestActive = false;

                GFFOnlineManager.Instance.GetMyCollectionEntry("orbRequests", OnDonateRequestFinished);
            }
        }

        // Entering idleState last means the FSM starts only after the city is fully built.
        Fsm.ChangeState(idleState);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ExitScene()
    {
        if (autoWindowsCoroutine != null)
        {
            StopCoroutine(autoWindowsCoroutine);
        }

        if (Blackboard.Instance)
        {
            if (CameraBehaviour.Instance)
            {
                Blackboard.Instance.cityCamPos = CameraBehaviour.Instance.transform.position;
            }
        }
    }

    /// <summary>
    /// Saves the game through the <c>SaveGameManager</c>.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Save()
    {
        SaveGameManager.Instance.SaveGame();
    }

    /// <summary>
    /// Returns the <c>AbstractEntity</c> registered in the city under the given identifier.
    /// </summary>
    /// 
    /// <param name="_id">Identifier of the entity</param>
    /// 
    /// <returns>The entity, or <c>null</c> if the identifier is empty or unknown.</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public AbstractEntity GetEntity(string _id)
    {
        if (string.IsNullOrEmpty(_id))
        {
            return null;
        }

        return cityEntities.ContainsKey(_id) ? cityEntities[_id] : null;
    }
    
    /// <summary>
    /// Returns all city entities whose type is exactly <c>T</c>.
    /// </summary>
    /// <typeparam name="T">
    /// A subclass of <c>AbstractEntity</c>.
    /// </typeparam>
    /// <returns>A list of the city entities of the given type</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public List<T> GetEntitiesOfType<T>() where T : AbstractEntity
    {
        List<T> result = new List<T>();

        foreach (KeyValuePair<string, AbstractEntity> keyValuePair in cityEntities)
        {
            // The match is on the exact type, so subclasses are left out;
            // GetEntitiesOfType<TrainingBuilding>() returns no HeroResidence, which is why
            // FindFreeTrainingBuilding adds those separately.
            if (keyValuePair.Value.GetType() == typeof(T))
            {
                result.Add((T)keyValuePair.Value);
            }
        }

        return result;
    }

	/// <summary>
	/// Polls once per frame until Initialize has set isCityInitialized, then runs
	/// CheckForWindowsToOpen as a nested coroutine.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public IEnumerator CheckForAutomaticWindowsCoroutine()
	{
		while (!isCityInitialized)
		{
			yield return null;
		}
		yield return CheckForWindowsToOpen();
	}

    /// <summary>
    /// Find a building by its original prefab name.
    /// </summary>
    /// <param name="_originalPrefabName">The original prefab name of the building</param>
    /// <returns>the matching building or <c>null</c></returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Building FindBuilding(string _originalPrefabName)
    {
        // A linear scan that returns the first Building with that prefab name; with several
        // matches, which one is found follows Dictionary enumeration order, which is not
        // specified.
        using (var enumerator = cityEntities.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Building building = enumerator.Current.Value as Building;

                if (building != null)
                {
                    if (building.GetOriginalPrefabName() == _originalPrefabName)
                    {
                        return building;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Looks for a training building that can promote the given fighter.
    /// </summary>
    /// <returns>null or an error string...</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string FindFreeTrainingBuilding(CityFighter _cityFighter, out TrainingBuilding _trainingBuilding)
	{
		string error = null;

		List<TrainingBuilding> allTrainingBuildings = GetEntitiesOfType<TrainingBuilding>();

		var collection = GetEntitiesOfType<HeroResidence>();
		for (int index = 0; index < collection.Count; index++)
		{
			// HeroResidence entries are added to the same list, so they are checked as training
			// buildings too.
			allTrainingBuildings.Add(collection[index]);
		}

		error = null;

		_trainingBuilding = null;

		foreach (TrainingBuilding trainingBuilding in allTrainingBuildings)
		{
			// Only buildings whose type equals the fighter's type are asked; others leave error
			// untouched.
			if (trainingBuilding.type != _cityFighter.Data.type)
			{
				continue;
			}

			ActionBuilding.ActionError actionError = trainingBuilding.CanDoAction(_cityFighter, "PROMOTE_WINDOW");

			if (actionError.canDoAction)
			{
				_trainingBuilding = trainingBuilding;

				error = null;

				break;
			}
			else
			{
				string nameKey = RebornLocalization.Get(trainingBuilding.nameKey);

				// Each refusal overwrites error, so when all refuse, the message comes from the
				// last building that refused.
				error = RebornLocalization.Get(actionError.errorMsg, nameKey);
			}
		}

		if (error != null)
		{
			return error;
		}

		// Reached with a null error only when no building of the fighter's type exists, which
		// yields the generic compatibility message.
		if (_trainingBuilding == null)
		{
			string trainingType = RebornLocalization.Get(_cityFighter.Data.type.ToString());

			error = RebornLocalization.Get("NEED_COMPATIBLE_TRAINING_BUILDING_ERROR", trainingType);
		}

		return error;
	}

    /// <summary>
    /// Get sculptures in buildings insde of city of a certain orb color.
    /// </summary>
    /// <returns>List of Sculptures in the city with a particular color</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public List<SculptorStatue> GetAllSculpturesOfType(OrbManager.OrbColor orbColor)
    {
        List<SculptorStatue> sculpturesOfColor = new List<SculptorStatue>();

        for (int index = 0; index < buildingsInsideCity.Count; index++)
        {
            // The as cast skips every building that is not a SculptorStatue.
            SculptorStatue sculpture = buildingsInsideCity[index] as SculptorStatue;

            if (sculpture != null && sculpture.orbColor == orbColor)
            {
                sculpturesOfColor.Add(sculpture);
            }
        }

        return sculpturesOfColor;
    }

    /// <summary>
    /// Get sculptures in buildings inside of city of specific color and size
    /// </summary>
    /// <param name="orbColor">The selected color</param>
    /// <param name="orbSize">The selected size</param>
    /// <returns>List of Sculptures in the city with a particular color and size</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public List<SculptorStatue> GetAllSculpturesOfType(OrbManager.OrbColor orbColor, OrbManager.OrbSize orbSize)
    {
        List<SculptorStatue> sculpturesOfColor = new List<SculptorStatue>();

        for (int index = 0; index < buildingsInsideCity.Count; index++)
        {
            SculptorStatue sculpture = buildingsInsideCity[index] as SculptorStatue;

            // Same scan as the colour-only overload, with the orb size also required to match.
            if (sculpture != null && sculpture.orbColor == orbColor && sculpture.orbSize == orbSize)
            {
                sculpturesOfColor.Add(sculpture);
            }
        }

        return sculpturesOfColor;
    }
}
