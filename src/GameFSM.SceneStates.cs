/*
 * Scene-level states of the game's state machine: city, combat, map, clan wars and a restart
 * state. The city, combat, map and clan-wars states check whether the owner last entered the same
 * state, call the base Enter, and skip scene setup on re-entry. Otherwise they initialize that
 * scene's manager singletons, fire SceneInitialized, set music volume from the save game's music
 * flag and initialize ThumbnailManager; all but combat also end the loading screen. RestartState
 * waits for any running save, then tears down root objects, static events and local save data
 * before loading the next scene.
 */
using static FSM;
using Reborn.TaskManaging;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class GameFSM : MonoBehaviour
{
	public partial class CityState : GameState
	{
		public override void Enter(Hashtable _parameters)
		{
			// Captured before base.Enter runs; on re-entry base.Enter still runs, but the setup
			// below is skipped so managers are not initialized a second time.
			bool reentering = myOwner.LastEnteredStateIsEqualTo(this);
			base.Enter(_parameters);
			if (reentering)
			{
				return;
			}
			GameData gameData = null;
			// Cleared so a user from an earlier visit cannot carry over when no "user" parameter
			// is passed.
			UserInfo = null;
			if (_parameters != null)
			{
				if (_parameters.ContainsKey("city"))
				{
					gameData = (_parameters["city"] as GameData);
				}
				if (_parameters.ContainsKey("user"))
				{
					UserInfo = (_parameters["user"] as UserInfo);
				}
			}
			// Spectating means a user was passed whose id differs from the local save game's user;
			// with no user, or the local user, the player is in their own city.
			if (UserInfo != null && UserInfo.GetUserId() != GameFSM.userSaveGame.user.GetUserId())
			{
				myOwner.isSpectator = true;
			}
			else
			{
				myOwner.isSpectator = false;
			}
			// If either the city data or the user is missing, both fall back to the local player's
			// data; isSpectator was decided above from UserInfo alone and is not revisited here.
			if (gameData == null || UserInfo == null)
			{
				gameData = GameFSM.gameData;
				UserInfo = GameFSM.userSaveGame.user;
			}
			// The task manager is created only for the player's own city and only if none exists
			// yet, then kept across scene loads.
			if (!myOwner.isSpectator && myOwner.prefabs.taskManager != null && UnityEngine.Object.FindObjectOfType<GFFTaskManager>() == null)
			{
				UnityEngine.Object.Instantiate(myOwner.prefabs.taskManager);
				UnityEngine.Object.DontDestroyOnLoad(Reborn.TaskManaging.TaskManager<TaskTypes>.Instance.gameObject);
			}
			// CityManager must be initialized first: the resource capacities and the city entities
			// handed to the task manager are both read from it.
			CityManager.Instance.Initialize(gameData);
			GFFResourcesManager.Instance.OverwriteCapacities(CityManager.Instance.GetAllMaxCapacities());
			Reborn.TaskManaging.TaskManager<TaskTypes>.Instance.Load(gameData.taskSaveGame, CityManager.Instance.cityEntities);
			CityNPCsManager.Instance.Initialize();
			if (GameFSM.SceneInitialized != null)
			{
				GameFSM.SceneInitialized(UserInfo);
			}
			// Both branches match except that only the player's own city starts a tutorial.
			if (GameFSM.Instance.isSpectator)
			{
				myOwner.EndLoadingScreen();
				ThumbnailManager.Instance.Initialize();
				// Music is silent (0) when the save game's music flag is off, otherwise the sound
				// manager's default volume.
				float volume = (!GameFSM.userSaveGame.music) ? 0f : SoundManager.Instance.defaultMusicVolume;
				SoundManager.Instance.SetMusicVolume(volume);
			}
			else
			{
				myOwner.currentStateTutorial = Tutorial.Init();
				myOwner.EndLoadingScreen();
				ThumbnailManager.Instance.Initialize();
				float volume = (!GameFSM.userSaveGame.music) ? 0f : SoundManager.Instance.defaultMusicVolume;
				SoundManager.Instance.SetMusicVolume(volume);
			}
		}

		public override void Exit(FSMState _nextState)
		{
			base.Exit(_nextState);
			// Checked because the city manager may already be gone when this state exits.
			if (CityManager.Instance != null)
			{
				CityManager.Instance.ExitScene();
			}
		}
	}

	[Serializable]
	public partial class CombatState : GameState
	{
		public override void Enter(Hashtable _parameters)
		{
			bool reentering = myOwner.LastEnteredStateIsEqualTo(this);
			base.Enter(_parameters);
			if (reentering)
			{
				return;
			}
			// -1 is SleepTimeout.NeverSleep, keeping the screen awake during combat; Exit restores
			// it.
			UnityEngine.Screen.sleepTimeout = -1;
			float volume = (!GameFSM.userSaveGame.music) ? 0f : SoundManager.Instance.defaultMusicVolume;
			SoundManager.Instance.SetMusicVolume(volume);
			ThumbnailManager.Instance.Initialize();
			// Reset so data from a previous combat cannot be reused.
			matchResultReplay = null;
			matchSnapshot = null;
			singlePlayerEvent = null;
			bool hasCombatData = false;
			int stageIndex = 0;
			// The event stage index is unboxed to int, so it must accompany the event parameter; a
			// missing key makes the unboxing throw.
			if (_parameters != null && _parameters.Contains(SP_EVENT_PARAMETER))
			{
				singlePlayerEvent = ((SerializableLiveEvent)_parameters[SP_EVENT_PARAMETER]);
				stageIndex = ((int)_parameters[SP_EVENT_STAGEINDEX_PARAMETER]);
				hasCombatData = true;
			}
			// A replay and a snapshot are exclusive here, with the replay taking precedence, but
			// either may coexist with a single-player event.
			if (_parameters != null && _parameters.Contains("matchResultReplay"))
			{
				matchResultReplay = ((MatchResult)_parameters["matchResultReplay"]);
				hasCombatData = true;
			}
			else if (_parameters != null && _parameters.Contains("matchSnapshot"))
			{
				matchSnapshot = ((MatchSnapshot)_parameters["matchSnapshot"]);
				hasCombatData = true;
			}
			bool debugEnabled = Debug.isDebugBuild || DeveloperMenu.DeveloperMenuEnabled;
			// Only in debug builds or with the developer menu, and only when no combat data was
			// passed, a test combat is chosen from the inspector flags in order: example match,
			// example replay, live event, else a default development match.
			if (!hasCombatData && debugEnabled)
			{
				if (testMatch && exampleMatch != null)
				{
					matchSnapshot = MatchsFactory.Instance.GenerateMatchSnapshot(exampleMatch, MatchDifficulties.NORMAL, true);
				}
				else if (testReplay && exampleSerializedReplay != null)
				{
					matchResultReplay = GFFSerializator<MatchResult>.Deserialize(exampleSerializedReplay.bytes, null);
				}
				else if (testSinglePlayerEvent && !string.IsNullOrEmpty(singlePlayerEventTestId))
				{
					singlePlayerEvent = LiveEventManager.Instance.currentEvent;
					stageIndex = singlePlayerEventTestStageIndex;
				}
				else
				{
					matchSnapshot = MatchsFactory.Instance.GenerateDefaultDevelopmentMatch(MatchDifficulties.NORMAL);
					MatchsFactory.Instance.CompleteSnapshotWithCombatMode(MatchsFactory.Instance.defaultDevelopmentMatch, ref matchSnapshot, false);
					// Stores the generated match so a later entry with testMatch set can rebuild a
					// snapshot from it.
					exampleMatch = matchSnapshot.LoadBaseMatch<DevelopmentMatch>();
				}
			}
			// Dispatch order gives a single-player event priority over a replay, and a replay over
			// a snapshot; with none set no combat is initialized.
			if (singlePlayerEvent != null)
			{
				InitializedSinglePlayerEventCombat(singlePlayerEvent, stageIndex);
			}
			else if (matchResultReplay != null)
			{
				InitializeCombatForReplay(matchResultReplay);
			}
			else if (matchSnapshot != null)
			{
				InitializeNormalCombat(matchSnapshot);
			}
			myOwner.currentStateTutorial = Tutorial.Init();
			if (GameFSM.SceneInitialized != null)
			{
				GameFSM.SceneInitialized(GameFSM.userSaveGame.user);
			}
		}

		/// <summary>
		/// Reads the state's matchSnapshot field; the argument is not used.
		/// </summary>
		public void InitializeNormalCombat(MatchSnapshot _matchSnapshot)
		{
			CombatManager.Instance.Initialize(matchSnapshot, false);
		}

		public void InitializedSinglePlayerEventCombat(SerializableLiveEvent _event, int _stageIndex)
		{
			// Nothing is initialized unless the event's chained match is configured.
			if (!singlePlayerEvent.GetChainedMatch().IsConfigured)
			{
				return;
			}
			LiveEventData liveEventData = GameFSM.gameData.GetLiveEventData(_event.GetEventDataID());
			// Joins the event on first play, and only when event data exists for its id.
			if (liveEventData != null && !GameFSM.gameData.IsJoinedToSinglePlayerEvent(_event.GetEventDataID()))
			{
				GameFSM.gameData.JoinToSinglePlayerEvent(_event);
			}
			MatchsFactory.GenerationDataForSnapshots generationDataForSnapshots = null;
			if (liveEventData != null)
			{
				// Generation data is built once per event and cached on its LiveEventData, so
				// every later stage reuses the same power range (-1 and +1 offsets around the
				// user's fighters), loot meta-level range, event seed and the HQ level stored at
				// join time.
				if (liveEventData.generationDataForSnapshots == null)
				{
					generationDataForSnapshots = new MatchsFactory.GenerationDataForSnapshots();
					float _userFightersPower = 0f;
					generationDataForSnapshots.minPower = MatchsFactory.Instance.GetCombatPowerBasedOnUserFighters(true, -1f, MatchDifficulties.NORMAL, out _userFightersPower);
					generationDataForSnapshots.maxPower = MatchsFactory.Instance.GetCombatPowerBasedOnUserFighters(true, 1f, MatchDifficulties.NORMAL, out _userFightersPower);
					generationDataForSnapshots.minLootMetaLevel = MatchsFactory.Instance.GetCombatLootMetalevelBasedOnUserFighters(-1f);
					generationDataForSnapshots.maxLootMetaLevel = MatchsFactory.Instance.GetCombatLootMetalevelBasedOnUserFighters(1f);
					generationDataForSnapshots.fixedSeed = _event.GetEventSeed();
					generationDataForSnapshots.hqLevel = liveEventData.playerHqLevelWhenJoined;
					liveEventData.generationDataForSnapshots = generationDataForSnapshots;
				}
				else
				{
					generationDataForSnapshots = liveEventData.generationDataForSnapshots;
				}
			}
			// With no live event data this passes null generation data.
			MatchSnapshot matchSnapshot = _event.GenerateStageMatchSnapshot(_stageIndex, generationDataForSnapshots);
			if (matchSnapshot != null)
			{
				CombatManager.Instance.InitializeForChainedMatch(singlePlayerEvent.GetChainedMatch(), matchSnapshot);
			}
		}

		public void InitializeCombatForReplay(MatchResult _result)
		{
			// Reads the matchResultReplay field rather than the argument.
			CombatManager.Instance.InitializeForReplay(matchResultReplay);
		}

		public override void Exit(FSMState _nextState)
		{
			base.Exit(_nextState);
			// -2 is SleepTimeout.SystemSetting, returning screen sleep to the device default.
			UnityEngine.Screen.sleepTimeout = -2;
		}
	}

	[Serializable]
	public class MapState : GameState
	{
		public override void Enter(Hashtable _parameters)
		{
			bool reentering = myOwner.LastEnteredStateIsEqualTo(this);
			base.Enter(_parameters);
			if (!reentering)
			{
				// Map setup and the tutorial run only if a MapManager exists in the scene; the
				// rest of the setup runs regardless.
				if (MapManager.Instance != null)
				{
					MapManager.Instance.Initialize();
					myOwner.currentStateTutorial = Tutorial.Init();
				}
				if (GameFSM.SceneInitialized != null)
				{
					GameFSM.SceneInitialized(GameFSM.userSaveGame.user);
				}
				float volume = (!GameFSM.userSaveGame.music) ? 0f : SoundManager.Instance.defaultMusicVolume;
				SoundManager.Instance.SetMusicVolume(volume);
				ThumbnailManager.Instance.Initialize();
				myOwner.EndLoadingScreen();
			}
		}

		public override void Exit(FSMState _nextState)
		{
			base.Exit(_nextState);
			if (MapManager.Instance != null)
			{
				MapManager.Instance.ExitScene();
			}
		}
	}

	[Serializable]
	public class ClanWarsState : GameState
	{
		public override void Enter(Hashtable _parameters)
		{
			bool reentering = myOwner.LastEnteredStateIsEqualTo(this);
			base.Enter(_parameters);
			if (!reentering)
			{
				// Setup waits on a server request, so it runs as a coroutine on the owner
				// MonoBehaviour.
				myOwner.StartCoroutine(GetClanWarsDataAndStartScene());
			}
		}

		public IEnumerator GetClanWarsDataAndStartScene()
		{
			// Outside war or preview there is nothing to show, so the player is sent to the city;
			// ForceCanLoad is called first so that scene load is allowed.
			if (ClanWarsManager.Instance.ClanWarState != ClanWarState.InWar && ClanWarsManager.Instance.ClanWarState != ClanWarState.InPreview)
			{
				SceneLoader.ForceCanLoad();
				myOwner.GoToCityScene();
				yield break;
			}
			ClanWarsManager.Instance.GetClanWarsDetails();
			// Polls once per frame until the details request finishes; there is no timeout.
			while (ClanWarsManager.Instance.IsRequestingDetails())
			{
				yield return null;
			}
			ClanWarsScene.Instance.Initialize();
			myOwner.currentStateTutorial = Tutorial.Init();
			if (GameFSM.SceneInitialized != null)
			{
				GameFSM.SceneInitialized(GameFSM.userSaveGame.user);
			}
			float volume = (!GameFSM.userSaveGame.music) ? 0f : SoundManager.Instance.defaultMusicVolume;
			SoundManager.Instance.SetMusicVolume(volume);
			ThumbnailManager.Instance.Initialize();
			myOwner.EndLoadingScreen();
		}

		public override void Exit(FSMState _nextState)
		{
			base.Exit(_nextState);
			if (Blackboard.Instance != null && CameraBehaviour.Instance != null)
			{
				// Keeps the clan-wars camera position in Blackboard when both singletons still
				// exist.
				Blackboard.Instance.clanWarsMapCamPos = CameraBehaviour.Instance.transform.position;
			}
			GFFWindow.CloseAll();
		}
	}

	[Serializable]
	public partial class RestartState : GameState
	{
		/// <summary>
		/// Set when a restart was requested during a save, so Update can run it once saving
		/// finishes.
		/// </summary>
		private bool waitingSaveGameEnds;

		public override void Enter(Hashtable _parameters)
		{
			// Stored because RestartOperations may run later from Update rather than directly
			// here.
			parameters = _parameters;
			waitingSaveGameEnds = false;
			if (SaveGameManager.Instance.IsSaving)
			{
				waitingSaveGameEnds = true;
			}
			else
			{
				RestartOperations();
			}
		}

		public override void Update()
		{
			base.Update();
			if (waitingSaveGameEnds && !SaveGameManager.Instance.IsSaving)
			{
				waitingSaveGameEnds = false;
				RestartOperations();
			}
		}

		private void RestartOperations()
		{
			if (parameters.ContainsKey(SCENE_NAME_PARAM_KEY))
			{
				nextScene = (string)parameters[SCENE_NAME_PARAM_KEY];
			}
			// With no scene given, players go to "Splash" and developer-menu builds go to
			// "DeveloperScene".
			if (string.IsNullOrEmpty(nextScene))
			{
				if (!DeveloperMenu.DeveloperMenuEnabled)
				{
					nextScene = "Splash";
				}
				else
				{
					nextScene = "DeveloperScene";
				}
			}
			MonoBehaviour[] monoBehaviours = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>();
			MonoBehaviour monoBehaviour = null;
			for (int i = 0; i < monoBehaviours.Length; i++)
			{
				monoBehaviour = monoBehaviours[i];
				// Only root objects are destroyed, which removes their children too; the null
				// check skips behaviours whose root an earlier iteration already destroyed, and
				// names in exceptions survive.
				if (monoBehaviour != null && !exceptions.Contains(monoBehaviour.gameObject.name) && monoBehaviour.transform.parent == null)
				{
					UnityEngine.Object.DestroyImmediate(monoBehaviour.gameObject);
				}
			}
			if (CityHud.Instance != null)
			{
				UnityEngine.Object.DestroyImmediate(CityHud.Instance.gameObject);
			}
			// The state machine destroys its own object, so the static Instance is cleared to keep
			// nothing pointing at it.
			UnityEngine.Object.DestroyImmediate(GameFSM.Instance.gameObject);
			GameFSM.Instance = null;
			SaveGameManager.DestroySingleton();
			// Static events are cleared so subscribers from the old session are not called after
			// the reload.
			GameFSM.SceneExit = null;
			GameFSM.SceneInitialized = null;
			GameFSM.OnInitializationProgressChange = null;
			GameFSM.OnOnlineInitialized = null;
			GameFSM.OnLoginStarts = null;
			GFFWindow.Reset();
			// A second sweep removes remaining root objects, including ones with no MonoBehaviour.
			Transform[] transforms = UnityEngine.Object.FindObjectsOfType<Transform>();
			foreach (Transform transform in transforms)
			{
				if (transform != null && !exceptions.Contains(transform.gameObject.name) && transform.parent == null)
				{
					UnityEngine.Object.DestroyImmediate(transform.gameObject);
				}
			}
			// Local save data is reset to null before loading.
			LocalSaveGame<GameData>.OverwriteData(null);
			LocalSaveGame<OnlineTaskManagerData>.OverwriteData(null);
			LocalSaveGame<UserLocalData>.OverwriteData(null);
			SceneManager.LoadScene(nextScene);
		}
	}
}
