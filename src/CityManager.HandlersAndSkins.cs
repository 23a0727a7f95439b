/*
 * Drives the city's state machine for idle and building selection, and handles obstacle removal,
 * upgrade completion, scene start-up, online messages, the saved banner capture and the seasonal
 * sand and snow looks. SetTerrainDependsOnLiveData turns both seasonal looks off, then turns on at
 * most one of them from live data. SetSnowy and SetSandy load a skin prefab through SetSkin, copy
 * its materials into snowSwapGroups and switch each group's state. Buildings get snow by having
 * their shader swapped, both when snow is turned on and, through OnBuildingInstantiated, as they
 * are created. Shared state includes isSnowy, isSandy, citySkin, snowSwapGroups and
 * snowBuildingTexture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Reborn;
using Reborn.TaskManaging;
using System;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class CityManager : MonoBehaviour {

	#region TNPS AND RATE

	public static readonly int CITY_MIN_CITYLEVEL_TO_SHOW_RATE_SCREEN = 4;

	#endregion

	#region FSM_STATES

	[Serializable]
	public partial class CommonCityState : FSM.FSMState
	{
		/// <summary>
		/// Caches the owner as a CityManager, along with its camera behaviour, so that subclasses
		/// can use myOwner. The owner must be a CityManager: otherwise the as-cast gives null and
		/// the following line throws a NullReferenceException.
		/// </summary>
		public override void Init()
		{
			base.Init();

			myOwner = owner as CityManager;
			cityCameraBehaviour = myOwner.cityCameraBehaviour;
		}
	}

	[Serializable]
	public partial class IdleState : CommonCityState
	{
		public override void Enter(Hashtable _parameters)
		{
			base.Enter(_parameters);
			// Sets GFFUIFloat.NextClick to a quarter second after the current unscaled time, so
			// Time.timeScale has no effect on it.
			GFFUIFloat.NextClick = Time.unscaledTime + 0.25f;
			myOwner.gridProjector.gameObject.SetActive(false);
		}

		public override void Update()
		{
			base.Update();

			// Runs the selection test with a null argument on every frame spent in the idle state.
			myOwner.DoSelectionTest(null);
		}
	}

	[Serializable]
	public partial class SelectBuilding : CommonCityState
	{
		private Building selectedBuilding;

		public Building SelectedBuilding
		{
			get { return selectedBuilding; }
			private set { selectedBuilding = value; }
		}

		public override void Init()
		{
			base.Init();
		}

		public override void Enter(Hashtable _parameters)
		{
			base.Enter(_parameters);

			// The parameters need a "building" key that holds a Building. A missing key or a value
			// of another type gives null, and the ToggleSelected call then throws.
			SelectedBuilding = _parameters["building"] as Building;

			SelectedBuilding.ToggleSelected(true);

			if(myOwner.OnSelectedBuilding != null)
			{
				myOwner.OnSelectedBuilding(SelectedBuilding);

				// The selection sound only plays when someone listens to OnSelectedBuilding.
				SoundManager.Instance.Play2DSound(SelectedBuilding.selectedSound, SoundManager.SoundMangerAudiomixers.HUD);
			}

			// Spectators get the selection highlight and sound but no resource collection,
			// warehouse error, arrows or grid.
			if (GameFSM.Instance.isSpectator)
				return;

			ProductionBuilding _prodBuilding = SelectedBuilding.GetProduction();
			// Only buildings with production reach one of these branches: they collect while their
			// warehouses have room and show a localized error once the warehouses are filled.
			if(_prodBuilding != null && !_prodBuilding.AreWarehousesFilled())
			{
				_prodBuilding.CollectResources("Building Selected");
			}
			else if(_prodBuilding != null && _prodBuilding.AreWarehousesFilled())
			{
				// The localization key is the resource value with an underscore in front of it.
				// The error text then takes that localized name as its argument.
				string _localizedResourceName = RebornLocalization.Get("_" + _prodBuilding.resource);
				string _errorMessage = RebornLocalization.Get("WAREHOUSE_FILLED_ERROR", _localizedResourceName);
				ErrorMessageManager.Instance.ShowError(_errorMessage);
			}

			myOwner.AttachBuildingArrows(SelectedBuilding, true);
			myOwner.AttachBuildingGrid(SelectedBuilding, true);
		}
	}
	#endregion

	#region TASKS

	public static readonly int MAX_NUMBER_OF_CONSTRUCTIONS_AT_THE_SAME_TIME = 1;
	public static readonly int MAX_NUMBER_OF_CONSTRUCTIONS_AT_THE_SAME_TIME_VIP = 2;

	#endregion

	#region OPIDNS

	public static readonly int AVAILABLE_GLADIATORS_TO_HIRE = 3;
	public static readonly int BASE_REFRESH_FIGHTERS_ROSTER_PRICE = 1000;
	public static readonly int CITY_NAME_MAX_LENGTH = 30;

	#endregion


	#region REMOVE_OBSTACLE

	/// <summary>
	/// With _silently set, only the grid, city-data and scene removal runs. The effects, cost,
	/// reward, analytics, return to idle and save are all skipped.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void RemoveObstacle(CityObstacle _obstacle, int _hardCoins, bool _silently = false)
	{
		// Validate input
		if(_obstacle == null)
			return;

		if(!_silently)
		{
			// The removal sound plays only when the particle prefab is assigned.
			if (removeObstacleParticles != null)
			{
				// Spawn the particle system for cleanup
				GameObject _fx = Instantiate(removeObstacleParticles);
				_fx.transform.position = _obstacle.transform.position;
				ParticleSystem.MainModule _fxMain = _fx.GetComponent<ParticleSystem>().main;
				// The effect object is destroyed after the particle system's constant start
				// lifetime, so it lasts as long as its particles.
				Destroy(_fx, _fxMain.startLifetime.constant);

				// Play sound
				SoundManager.Instance.Play2DSound(removeObstacleSound, SoundManager.SoundMangerAudiomixers.HUD);
			}

			// Take from the player the resources needed to clear the space
			GFFResourcesCollection _cost = _obstacle.cost;
			GFFResourcesManager.Instance.TrySubstract(_cost, this.transform);

			// Add to the player the resources provided by the cleared space
			GFFResourcesManager.Instance.TryAdd(_obstacle.resource.type, _obstacle.resource.quantity, _obstacle.transform, false, true, true);

			// Send analytics
			if(_hardCoins != 0)
			{
				// Substract the hard coins
				EventTracker.Instance.RemoveResource(ResourceTypes.HARD_COIN, _hardCoins, EventTracker.ResourcesEventsTypes.City, "RemoveObstacle");
			}
			else
			{
				EventTracker.Instance.RemoveResource(_cost.type, _cost.quantity, EventTracker.ResourcesEventsTypes.City, "RemoveObstacle");
			}
			EventTracker.Instance.AddResource(_obstacle.resource.type, _obstacle.resource.quantity, EventTracker.ResourcesEventsTypes.City, "RemoveObstacle");

			Fsm.ChangeState(idleState);
		}

		// Frees the obstacle's xSize by ySize footprint, read from its transform before the object
		// is destroyed below.
		GridManager.RemoveObjectFromGrid(_obstacle.transform, new Vector2(_obstacle.xSize, _obstacle.ySize));

		cityData.RemoveObstacle(_obstacle.GetId());

		Destroy(_obstacle.gameObject);

		if(!_silently)
		{
			// Silent removals don't save, so saving after a batch of them is left to the caller.
			SaveGameManager.Instance.SaveGameSoftWithUpload("Remove Obstacle");
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ToggleObstaclesColliders(bool _toggle)
	{
		// Only active objects with this tag are found. Each one needs a BoxCollider, because
		// GetComponent returns null otherwise and the enabled assignment throws.
		GameObject[] _allTrees = GameObject.FindGameObjectsWithTag("CityObstacle");

		for (int i = 0; i < _allTrees.Length; i++) 
		{
			GameObject _tree = _allTrees [i];
			_tree.GetComponent<BoxCollider> ().enabled = _toggle;
		}
	}
	#endregion
	#region TASK_HANDLERS
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void HandleOnTaskAdded(Task<TaskTypes> _task)
	{
		// Adding any task triggers a full save.
		SaveGameManager.Instance.SaveGame();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void HandleOnTaskComplete(Task<TaskTypes> _task)
	{
		// Only completed UPGRADE tasks are acted on. All other task types are ignored.
		switch(_task.type)
		{
			case TaskTypes.UPGRADE:
				// To call events.
				Building _building = _task.GetTarget() as Building;

				if(_building == null)
					return;
				
				// The production and capacity caches and the statues are refreshed before
				// OnBuildingLevelUp fires, so its listeners run against the updated values.
				CacheProduction();
				CacheCapacity();
				RefreshAllStatues();

				if(OnBuildingLevelUp != null)
					OnBuildingLevelUp(_building);

				if(_building.isHeadQuarter)
				{
					MultiplayerEventsController.Instance.UpdateAllLeaderboardsScores(MultiplayerEvent.LeaderboardUptdateTrigger.HQ_LEVEL_UP);
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Each building in this list has IntegrityCheck called when the scene is initialized.
	/// </summary>
	List<Building> buildingListForItegrityCheck =  new List<Building>();

	/// <summary>
	/// Uses a direct cast, so a target that is not a Building throws InvalidCastException. Returns
	/// true for every category except SCULPTOR_STATUE.
	/// </summary>
	private static bool IsNotSculptorStatue(Task<TaskTypes> x)
	{
		return !(((Building)x.GetTarget()).category == BuildingCategories.SCULPTOR_STATUE);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void GameFSM_SceneInitialized(UserInfo _userInfo)
	{
		LaunchAutomaticWindows();
		EventTracker.Instance.ResourceStatus();

		for (int i = 0; i < buildingListForItegrityCheck.Count; i++)
		{
			buildingListForItegrityCheck[i].IntegrityCheck();
		}
	}

	/// <summary>
	/// Launches the windows that should be opened automatically after the main one.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void LaunchAutomaticWindows()
	{
		if (GameFSM.Instance.isSpectator) 
		{ 
			return; 
		}

		// Both scene initialization and online initialization call this method, so the coroutine
		// already running is stopped to keep just one active.
		if (autoWindowsCoroutine != null)
		{
			StopCoroutine(autoWindowsCoroutine);
		}

		autoWindowsCoroutine = StartCoroutine(CheckForAutomaticWindowsCoroutine());
	}
	#endregion

	#region ONLINE_MESSAGE
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnOnlineInitializedHanler()
	{
		LaunchAutomaticWindows();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnNewAutomaticallyShowedMessage(OnlineMessage _message)
	{
		CityHud.Instance.OpenOnlineMessage(_message);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnOnlineMessageReceive(OnlineMessage _message)
	{
		if(_message.messageType == OnlineMessageType.TYPE_CLAN_ACTION)
		{
			try
			{
				// Only clan-action messages are parsed, with type-name handling off. Any exception
				// from parsing or from the JOIN branch is swallowed.
				OnlineMessageClanAction _clanMessage = GFFSerializator<OnlineMessageClanAction>.Deserialize(_message.body, Newtonsoft.Json.TypeNameHandling.None);
				if(_clanMessage.actionType == OnlineMessageClanAction.ActionType.JOIN)
				{
					Clan.GetMyClan(x => 
						{
						});
				}
			}
			catch
			{
				
			}
		}
	}
	#endregion

	#region CAPTURE

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetBannerBase64(string bannerBase64)
	{
		// A banner string equal to the stored one does nothing. A new string is stored, saved and
		// captured. SetCaptureData recaptures without saving.
		if (GameFSM.gameData.bannerBase64 != bannerBase64)
		{
			GameFSM.gameData.bannerBase64 = bannerBase64;
			SaveGameManager.Instance.SaveGame();
			SetCaptureData(bannerBase64);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetCaptureData(string bannerBase64)
	{
		captureInstance.SetDataAndCapture(bannerBase64);
	}

	#endregion

	#region SNOW
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void SetSkin(string skinName)
	{
		// An existing skin whose object name differs from skinName is destroyed before the new
		// skin is loaded.
		if (citySkin != null && citySkin.name != skinName)
		{
			Destroy(citySkin.gameObject);
			citySkin = null;
		}

		if (citySkin == null)
		{
			// Loads the skin from Resources under "CitySkins/" and parents it to the city. If the
			// prefab is missing, citySkin stays null and the materials are left unchanged.
			UnityEngine.Object cityPrefab = Resources.Load("CitySkins/" + skinName);
			if (cityPrefab != null)
			{
				GameObject go = Instantiate(cityPrefab, transform) as GameObject;
				citySkin = go.GetComponent<CitySkin>();
			}
		}

		if (citySkin != null)
		{
			// The skin's texture1 becomes the building snow texture, and this happens for the sand
			// skin too.
			snowBuildingTexture = citySkin.texture1;
			for (int i = 0; i < snowSwapGroups.Length; i++)
			{
				// Only indices present in both arrays are copied. With 4 scene groups and 3 in the
				// skin, group 3 keeps its materials.
				if (i >= citySkin.snowSwapGroups.Length)
					continue;

				CityMaterialSwapGroup snowSwapGroup = snowSwapGroups[i];
				CityMaterialSwapGroup citySwapGroup = citySkin.snowSwapGroups[i];
				snowSwapGroup.defaultMaterial = citySwapGroup.defaultMaterial;
				snowSwapGroup.defaultMaterial2 = citySwapGroup.defaultMaterial2;
				snowSwapGroup.defaultMaterial3 = citySwapGroup.defaultMaterial3;
				snowSwapGroup.swapMaterial = citySwapGroup.swapMaterial;
				snowSwapGroup.swapMaterial2 = citySwapGroup.swapMaterial2;
				snowSwapGroup.swapMaterial3 = citySwapGroup.swapMaterial3;
				// Writes the group back so the change holds even if CityMaterialSwapGroup is a
				// value type.
				snowSwapGroups[i] = snowSwapGroup;
			}
		}
	}

	public void SetSandy(bool state = true)
	{
		// _toggle is true only when the state changes, so the groups are switched when enabling or
		// when turning off a look that was on. Calling SetSandy(false) while it is already off
		// leaves them alone.
		bool _toggle = isSandy != state;

		isSandy = state;

		if (isSandy)
			SetSkin("CitySkinSand");

		if (snowSwapGroups != null && (isSandy || _toggle))
		{
			for (int i_ = 0; i_ < snowSwapGroups.Length; i_++)
			{
				snowSwapGroups[i_].SetState(state);
			}
		}
	}

	public void SetSnowy(bool state = true)
	{
		//в материалах замена перетекстурировние на верхних гранях зданий

		bool _toggle = isSnowy != state;

		isSnowy = state;
		// Switching snow on or off also clears the debug-shader flag.
		isDebugShader = false;

		if (isSnowy)
			SetSkin("CitySkinSnow");

		//происходит замена только у зданий
		if (buildingsInsideCity != null)
			for (int i = 0; i < buildingsInsideCity.Count; i++)
			{
				SetBuildingSnow(buildingsInsideCity[i], isSnowy);
			}

		//для земли (изменения в сцене)
		if (snowSwapGroups != null && (isSnowy || _toggle))
		{
			for (int i = 0; i < snowSwapGroups.Length; i++)
			{
				snowSwapGroups[i].SetState(state);
			}
		}

		//для зиммы
		if (state)
		{
			// The decoration object is loaded from Resources once and afterwards only shown or
			// hidden. If the resource is missing, nothing appears and loading is tried again next
			// time.
			if (snowDecorations == null)
			{
				UnityEngine.Object g = Resources.Load("Christmas_Decoration");
				if (g != null)
				{
					snowDecorations = Instantiate(g) as GameObject;
				}
			}
			else
			{
				snowDecorations.SetActive(true);
			}
		}
		else if (snowDecorations != null)
		{
			snowDecorations.SetActive(false);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void SetBuildingSnow(Building building, bool addSnow = true)
	{
		if (building == null)
			return;
		
		// Buildings whose name contains this string keep their materials.
		if (building.name.Contains("Spin_Christmas"))
			return;
		

		Renderer[] _buildingMeshRenderers = building.gameObject.GetComponentsInChildren<Renderer>(true);
		for (int i = 0; i < _buildingMeshRenderers.Length; i++)
		{
			// In Unity, reading .material creates a per-renderer copy of the material, which the
			// new material then replaces.
			Shader _shader = _buildingMeshRenderers [i].material.shader;

			if(addSnow)
			{
				// Only default or debug materials receive snow, so a renderer that already has
				// snow is left alone. The snow texture is tiled 5 by 5 over the main texture.
				if (_shader == defaultBuildingShader || _shader == debugBuildingShader)
				{
					Material _mat = new Material(snowBuildingShader);
					_mat.SetTexture ("_MainTex", _buildingMeshRenderers [i].material.mainTexture);
					_mat.SetTexture ("_SnowTex", snowBuildingTexture);
					_mat.SetTextureScale ("_SnowTex", new Vector2 (5f,5f));
					_buildingMeshRenderers [i].material = _mat;
				}
			}
			else
			{
				// Snow and debug materials go back to the default shader. Only the main texture
				// carries over.
				if (_shader == snowBuildingShader || 
					_shader == debugBuildingShader)
				{
					Material _mat = new Material(defaultBuildingShader);
					_mat.SetTexture ("_MainTex", _buildingMeshRenderers [i].material.mainTexture);
					_buildingMeshRenderers [i].material = _mat;
				}
			}
		}
	}
	#endregion

	#region ON_BUILDING_INSTANTIATED

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnBuildingInstantiated(Building building)
	{
		// New buildings need per-building snow only while the city is snowy. The sand look
		// involves no building shaders.
		if (isSnowy)
			SetBuildingSnow (building);
	}
	#endregion

	#region TERRAIN
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetTerrainDependsOnLiveData(string userId = null)
	{
		// Both looks are reset first. If both flags are set, the summer look wins over the
		// Christmas one.
		SetSnowy(false);

		SetSandy(false);

		if(GameFSM.liveData.summerSkinEnabled)
		{
			SetSandy(true);
		}
		// Christmas snow
		else if(GameFSM.liveData.christmasSkinEnabled)
		{
			SetSnowy(true);
		}
	}
	#endregion

	#region donate
	/// <summary>
	/// Numbers must arrive boxed as double, since (int)(double) unboxing throws for any other type.
	/// A failed request, null parameters or a missing key reports nothing. A zero or negative total
	/// reports 0. For example, 3 donated out of 4 requested reports 75.
	/// </summary>
	private static void OnDonateRequestFinished(Dictionary<string, object> donateParameters, bool _success)
	{
		if (donateParameters != null)
		{
			if (_success)
			{
				object totalRequestedObj;
				object totalDonatedObj;

				bool validTotalRequested = donateParameters.TryGetValue("totalRequested", out totalRequestedObj);
				bool validTotalDonated = donateParameters.TryGetValue("totalDonated", out totalDonatedObj);

				int totalRequested = validTotalRequested ? (int)(double)totalRequestedObj : 0;
				int totalDonated = validTotalDonated ? (int)(double)totalDonatedObj : 0;

				if (validTotalRequested)
				{
					if (validTotalDonated)
					{
						if (totalRequested > 0 && totalDonated > 0)
						{
							EventTracker.Instance.DonateRequestFinish(((float)totalDonated / totalRequested) * 100.0f);
						}
						else
						{
							EventTracker.Instance.DonateRequestFinish(0f);
						}
					}
				}
			}
		}
	}
	#endregion
}
