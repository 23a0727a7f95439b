/*
 * Runs the world map as a single persistent object whose behaviour is a finite-state machine of
 * nested state classes. Initialize builds the FSM on the first call, or re-runs every state's Init
 * on later calls, and then enters the state flagged initialState. The idle state moves a
 * MapProgress counter forward one step on each entry and switches to the worker state for that
 * step: unlocking paths, removing the last won challenge, presenting a boss, generating
 * challenges, or placing single-player events. Each worker state changes back to idle when it is
 * done, so the steps run in the declared order of the MapProgress values. The states share the
 * owner's paths array, its two 3D button properties, and the campaign progress in
 * GameFSM.gameData. ExitScene stores the camera position that the next Initialize restores.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DeltaDNA;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class MapManager : MonoBehaviour {

	/// <summary>
	/// Set by the first Awake and cleared in OnDestroy only when it still points at the destroyed
	/// instance.
	/// </summary>
	public static MapManager Instance { get; private set; }
	
	/// <summary>
	/// Set by CreateCampaignMissions to the button of the next campaign mission to play. When every
	/// mission is done, it holds the button of the last played mission instead.
	/// </summary>
	public AbstractMissionButton LastCampaignMission3DButton { get; private set; }
	/// <summary>
	/// Written by CreateCaravanUpgrade. UnlockNewPath destroys its GameObject once the caravan
	/// reaches the distance of the last path.
	/// </summary>
	public CaravanUpgradeButton Caravan3DButton { get; private set; }

	/// <summary>
	/// Null until the first Initialize builds it, so IsIdle must not be called before that.
	/// </summary>
	public FSM Fsm { get; private set; }

	/// <summary>
	/// The first instance claims the singleton and keeps its whole root across scene loads. A
	/// duplicate destroys its own root and returns before it creates a resolution changer, so only
	/// the kept instance makes one.
	/// </summary>
	public void Awake() {
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad(transform.root.gameObject);
		} else if (Instance != this) {
			Destroy(transform.root.gameObject);
			return;
		}

		// Builds a resolution changer for the current main camera, scaled by the quality
		// configurator's resolution multiplier.
		ScreenResolutionChanger resolutionChanger = Instantiate(screenResolutionChanger);
		resolutionChanger.Initialize(Camera.main, QualitySettingsConfigurator.Instance.resolutionMultiplier);
	}
	
	/// <summary>
	/// The check keeps a duplicate that is being destroyed from clearing the reference to the
	/// instance that is kept.
	/// </summary>
	void OnDestroy() {
		if (Instance == this) {
			Instance = null;
		}
	}

	/// <summary>
	/// The root is active only in the WorldMap scene and is deactivated, not destroyed, in every
	/// other scene. That is how the FSM and the map objects survive a trip to another scene.
	/// </summary>
	public void OnLevelWasLoaded(int levelIndex) {
		Scene scene = SceneManager.GetActiveScene();
		switch (scene.name) {
			case "WorldMap":
				if (!transform.root.gameObject.activeSelf) {
					transform.root.gameObject.SetActive(true);
					// The resolution changer made in Awake went with the scene it was made in: back on the map, another.
					Instantiate(screenResolutionChanger).Initialize(Camera.main, QualitySettingsConfigurator.Instance.resolutionMultiplier);
				}
				break;
			default:
				if (transform.root.gameObject.activeSelf)
					transform.root.gameObject.SetActive(false);
				break;
		}
	}

	/// <summary>
	/// Preconditions: CameraBehaviour, SoundManager and Blackboard instances must exist. The camera
	/// starts at Blackboard.mapCamPos, which ExitScene writes when the map is left.
	/// </summary>
	public void Initialize() {
		CameraBehaviour.Instance.Initialize(Blackboard.Instance.mapCamPos);
		SoundManager.Instance.PlayMusic(music);

		// The first call builds the FSM, whose AddFSMState runs each state's Init; later calls run
		// Init on every state again. Each call then enters the state flagged initialState.
		if (!isSetup) {
			Fsm = FSM.CreateFSM(this);
			Fsm.AddFSMState(new FSM.FSMState[] { idleState, generateAndUnlockPathsState, showBossState, generateNormalChallenges, generateHardChallenges, generateEpicChallenges, generateSinglePlayerEvents, consumeLastChallengeState });
			isSetup = true;
		}
		else {
			foreach (FSM.FSMState state in Fsm.GetStates())
				state.Init();
		}

		// Enters only the first state flagged initialState, with null parameters. If no state has
		// the flag, the FSM stays in whatever state it was in.
		List<FSM.FSMState> states = Fsm.GetStates ();
		int numStates = states.Count;
		int i;
		for(i=0; i<numStates; i++){
			if(states[i].initialState){
				Fsm.ChangeState(states[i], null);
				break;
			}
		}
	}

	/// <summary>
	/// The camera position is saved only when both singletons still exist. StopAllCoroutines also
	/// ends the state coroutines started through myOwner.StartCoroutine. It does not end the ones
	/// started on GameFSM.Instance.
	/// </summary>
	public void ExitScene() {
		if (Blackboard.Instance != null && CameraBehaviour.Instance != null)
			Blackboard.Instance.mapCamPos = CameraBehaviour.Instance.transform.position;
		StopAllCoroutines();
	}

	/// <summary>
	/// Goes through every path in array order and skips locked ones without stopping at them. Many
	/// of the loops below stop at the first locked path instead.
	/// </summary>
	public List<MapMission> GetAvailableMissionButtons(bool _getFullPath) {
		List<MapMission> takenImages = new List<MapMission>();
		foreach (MissionPath p in paths) {
			if(p.isUnlocked)
				takenImages.AddRange(p.GetAvailableMissionButtons(_getFullPath));
		}
		return takenImages;
	}
		
	/// <summary>
	/// Returns the first random mission whose GameObject name equals _spawnPointId, searching only
	/// the first path whose id equals _pathId. The search ends after that path even when nothing in
	/// it matches, and null means no match.
	/// </summary>
	public RandomMapMission SearchChallenge(string _pathId, string _spawnPointId) {
		RandomMapMission challengeMatch = null;
		
		for (int p = 0; p < paths.Length; p++) {
			MissionPath path = paths[p];
			if(path.id == _pathId) {
				for(int cityIndex = 0; cityIndex < path.randomMissions.Length; cityIndex++) {
					RandomMapMission challenge = path.randomMissions[cityIndex];
					if(challenge.name == _spawnPointId) {
						challengeMatch = challenge;
						break;
					}
				}
				break;
			}
		}
		
		return challengeMatch;
	}
	
	/// <summary>
	/// Compares types rather than references, so any state of the idle state's type counts. Returns
	/// true only once the idle state's progress has reached MAP_INI_FINISHED.
	/// </summary>
	public bool IsIdle() {
		FSM.FSMState state = Fsm.GetCurrentState ();
		if ( state != null &&
		     state.GetType() == idleState.GetType() ) {
			
			return idleState.AllStatesHaveFinished();
		} else {
			return false;
		}
	}

	/// <summary>
	/// Handler for opened random chests. It unsubscribes itself first, so a chest pays out only
	/// once.
	/// </summary>
	void ApplyRewardForRanomMapChests(ChestController _chest) {
		GameProgress.CampaignProgress cPr = GameFSM.gameData.progress.GetCampaignProgress(DEFAULT_CAMPAIGN_ID);
		
		_chest.OnChestOpened -= ApplyRewardForRanomMapChests;
		// Draws one random item from the fixed chest loot table and applies it through the
		// ResourceReward cast, with particles at the chest.
		StaticLootTable lootTable = Resources.Load<StaticLootTable>("LootTables/Fixed/FixedLootTable_Chests");
		RewardCollection reward = lootTable.RandomItem().GetComponent<RewardCollectionMonobehavior>().reward;
		ResourceReward resourceReward = reward.rewardType as ResourceReward;
		resourceReward.ApplyRewardWithParticleEffects(reward, _chest.transform);
		
		int chestReward = reward.quantity;
		// chestsToPick counts chests that are still unopened. CreateChestsWithHardCoins subtracts
		// it from the target count when it decides how many chests to respawn.
		cPr.chestsToPick = cPr.chestsToPick - 1;
		
		EventTracker.Instance.AddResource(ResourceTypes.HARD_COIN, chestReward, EventTracker.ResourcesEventsTypes.Collect, "WorldMap");
	}

	/// <summary>
	/// Unlocks every path up to _pathIndex and its missions: all of them on the
	/// previous paths and those up to _missionIndex on the last one.
	/// Nothing is unlocked when there is no caravan building.
	/// </summary>
	/// <param name="_pathIndex">The index of the last path to unlock.</param>
	/// <param name="_missionIndex">The index of the last mission to be unlocked.</param>
	/// <param name="_mapManager">The map manager holding the paths.</param>
	/// <param name="_goToMap">Whether to go to the map scene afterwards.</param>
	public static void UnlockPaths(int _pathIndex, int _missionIndex, MapManager _mapManager, bool _goToMap = false) {
		// Sets the caravan building level to the availableAtCaravanDistance of the target path, so
		// UnlockNewPath reaches that path on the next map run. For example, _pathIndex 2 with
		// distance 3 sets level 3. With no caravan building the method returns before changing
		// anything.
		BuildingData[] caravan = GameFSM.gameData.GetBuildingsByName(_mapManager.generateAndUnlockPathsState.caravan.GetOriginalPrefabName());
		int caravanLevel = _mapManager.paths[_pathIndex].availableAtCaravanDistance;

		if (caravan != null && caravan.Length > 0) {
			caravan[0].level = caravanLevel;
		} else {
			return;
		}
		
		// Makes sure a Default campaign progress exists before any results are created under it.
		GameProgress.CampaignProgress campaignProgresss = GameFSM.gameData.progress.GetCampaignProgress (DEFAULT_CAMPAIGN_ID);
		
		if (campaignProgresss == null) {
			GameFSM.gameData.SetCampaignProgress(DEFAULT_CAMPAIGN_ID, new GameProgress.CampaignProgress ());
		}

		// Example: _pathIndex 1 and _missionIndex 2 unlock every mission of path 0, then missions
		// 0 to 2 of path 1. A mission with zero stars gets one star. Missions that already have
		// stars keep them.
		for (int i = 0; i <= _pathIndex; ++i) {
			MissionPath currentPath = _mapManager.paths[i];
			GameFSM.gameData.UnlockCampaignPathIfNeeded("Default", currentPath.id);
				
			int lastMissionToUnlock = 0;
			
			if (i == _pathIndex) {
				lastMissionToUnlock = _missionIndex;
			} else {
				lastMissionToUnlock = currentPath.campaignMissions.Length - 1;
			}
			
			for (int j = 0; j <= lastMissionToUnlock; ++j) {
				CampaignMapMission campaignMapMission = currentPath.campaignMissions [j];
				GameProgress.CampaignResultData matchResultData = GameFSM.gameData.progress.CreateOrGetCampaignResult(
					DEFAULT_CAMPAIGN_ID, currentPath.id, campaignMapMission.mission.GetName());
				if (matchResultData != null && matchResultData.stars == 0) // We check if the match isn't played yet.
				{
					GameFSM.gameData.progress.SetCampaignResultStars(DEFAULT_CAMPAIGN_ID, currentPath.id, campaignMapMission.mission.GetName(), 1);
				}
			}
		}
		
		if (_goToMap) {
			GameFSM.Instance.GoToMapScene();
		}
	}

	/// <summary>
	/// Campaign key used for every progress lookup in this class.
	/// </summary>
	public static string DEFAULT_CAMPAIGN_ID = "Default";

	#region MapManagerStates
	
	/// <summary>
	/// Removes from the map the challenge the player has won last.
	/// </summary>
	[System.Serializable]
	public partial class MapManagerConsumeLastChallengeState : FSM.FSMState {
		public MapManagerConsumeLastChallengeState()
		{
		}
		
		/// <summary>
		/// Builds what the removal needs before Enter runs. It looks up the snapshot of the
		/// challenge marked for removal, focuses the camera on its map point and makes its button
		/// non-interactive. If no snapshot matches the pending id, the pending id is cleared and
		/// nothing is removed.
		/// </summary>
		public override void Init() {
			base.Init();
			myOwner = owner as MapManager;
			
			challengeToRemove = null;
			
			GameProgress champaignProgress = GameFSM.gameData.progress;
			bool pendingChallengeToRemove = champaignProgress.ThereIsAChallengePendingOfBeingRemoved ();
			
			// The HUD bars start one below the stored win count for the pending challenge's
			// difficulty, never below zero. IncreaseProgress then animates the last step: 3 normal
			// wins with a pending normal challenge show 2, then animate to 3.
			int normalCbWon = champaignProgress.GetChallengesWon(MatchDifficulties.NORMAL);
			int hardCbWon = champaignProgress.GetChallengesWon(MatchDifficulties.HARD);

			if (pendingChallengeToRemove) {
				string pendingChallengeId = champaignProgress.GetIdOfPendingChallenge();
				challengeSnapshot = champaignProgress.GetCampaignProgress(DEFAULT_CAMPAIGN_ID).SearchExistingRandomMatch(pendingChallengeId);

				if (challengeSnapshot != null) {
					if (challengeSnapshot.difficulty == MatchDifficulties.NORMAL) {
						if (normalCbWon > 0) {
							normalCbWon--;
						}
					}
					else if (challengeSnapshot.difficulty == MatchDifficulties.HARD) {
						if (hardCbWon > 0) {
							hardCbWon--;
						}
					}

					RandomMapMission foundMatch = myOwner.SearchChallenge(challengeSnapshot.pathTransformId, challengeSnapshot.cityTransformId);
					if (foundMatch != null) {
						CameraBehaviour.Instance.GoTo(foundMatch.transform.position, 0.2f, false, 0f);
						challengeToRemove = foundMatch;
						challengeToRemove.uiBtn.btn.interactable = false;
					}
				}
				else {
					champaignProgress.SetPendingChallengeIdToRemoveItLater (null);
				}
			}
			
			MapHud.Instance.progressOfNormalCombats.Initialize(myOwner.normalChallengesToUnlockHard, normalCbWon);
			MapHud.Instance.progressOfHardCombats.Initialize(myOwner.hardChallengesToUnlockEpic, hardCbWon);
		}
		
		/// <summary>
		/// Starts the removal animation when Init found a challenge, and otherwise goes straight
		/// back to idle.
		/// </summary>
		public override void Enter(System.Collections.Hashtable _parameters) {
			base.Enter(_parameters);

			if (challengeToRemove != null) {
				// Play animation 
				removeChallengeCoroutine = myOwner.StartCoroutine(RemoveAnimation(challengeToRemove));
			}
			else {
				// End.
				ChangeState(myOwner.idleState);
			}
		}
		
		/// <summary>
		/// The challenge leaves the saved progress here, on exit, so it is removed and the pending
		/// id cleared even if the animation is cut short by a state change.
		/// </summary>
		public override void Exit(FSM.FSMState _nextState) {
			base.Exit(_nextState);
			if (challengeToRemove != null) {
				GameFSM.gameData.RemoveCampaignProgressRandomMatch(DEFAULT_CAMPAIGN_ID, challengeSnapshot.id);
				GameFSM.gameData.progress.SetPendingChallengeIdToRemoveItLater(null);
			}
			if (removeChallengeCoroutine != null) {
				myOwner.StopCoroutine(removeChallengeCoroutine);
			}
		}

		/// <summary>
		/// Timeline: wait 1 s, then scale the point to zero over 0.5 s. At 80% of that time, 0.4 s,
		/// the HUD bar for a normal or hard challenge starts its increase. For any other difficulty
		/// the flag is set at once, so the wait below does not block.
		/// </summary>
		public IEnumerator RemoveAnimation(RandomMapMission _challengeToRemove) {
			_challengeToRemove.gameObject.SetActive(true);
			
			// Tut tut tut tuuuut
			yield return new WaitForSeconds(1f);
			
			DG.Tweening.Sequence sequence = RemoveChallengeFromMapSequence(_challengeToRemove);
			bool uiAnimationEnded = false;
			
			// Efecte UI progreso batallas
			sequence.InsertCallback(sequence.Duration(true) * 0.8f, delegate { 
				ChallengeProgressUI uiProgressContainer = null;
				if (challengeSnapshot.difficulty == MatchDifficulties.NORMAL) {
					uiProgressContainer = MapHud.Instance.progressOfNormalCombats;
				}
				else if (challengeSnapshot.difficulty == MatchDifficulties.HARD) {
					uiProgressContainer = MapHud.Instance.progressOfHardCombats;
				}
				
				if (uiProgressContainer != null) {
					uiProgressContainer.IncreaseProgress(delegate { 
						uiAnimationEnded = true;
					}, _challengeToRemove.transform.position);
				}
				else {
					uiAnimationEnded = true;
				}
			});
			
			sequence.Play();
			
			// Particles and sound are timed to the moment the sequence actually starts playing.
			yield return sequence.WaitForStart();
			
			// Sound effect + destruction particles
			PlayRemoveChallengeParticles(challengeSnapshot.difficulty, _challengeToRemove.transform.position);
			SoundManager.Instance.Play2DSound(removeChallengeSound, SoundManager.SoundMangerAudiomixers.MAP);
			
			yield return sequence.WaitForCompletion();
			
			// The state changes only after both the tween and the HUD animation have finished,
			// whichever ends last.
			yield return new WaitWhile(() => uiAnimationEnded == false);
			
			_challengeToRemove.Reset();
			
			ChangeState(myOwner.idleState);
		}
		
		/// <summary>
		/// Chooses the particle prefab by difficulty and destroys the instance after the constant
		/// start lifetime of its ParticleSystem.
		/// </summary>
		private void PlayRemoveChallengeParticles(MatchDifficulties _difficulty, UnityEngine.Vector3 _position) {
			GameObject prefabParticle = null;
			switch (_difficulty) {
				case MatchDifficulties.NORMAL:
					prefabParticle = removeNormalChallengeParticles;
					break;
				
				case MatchDifficulties.HARD:
					prefabParticle = removeHardChallengeParticles;
					break;
				
				case MatchDifficulties.EPIC:
					prefabParticle = removeEpicChallengeParticles;
					break;
			}
			
			GameObject particleGO = Instantiate(prefabParticle, _position, Quaternion.identity);
			float time = particleGO.GetComponent<ParticleSystem>().main.startLifetime.constant;
			Destroy(particleGO, time);
		}
		
		/// <summary>
		/// Builds a 0.5 s scale-to-zero tween with an InBack ease and returns it unplayed, so the
		/// caller can insert callbacks before calling Play. Returns null if building it throws.
		/// </summary>
		public DG.Tweening.Sequence RemoveChallengeFromMapSequence(RandomMapMission _challengeToRemove) {
			DG.Tweening.Sequence sequence = null;
			try {
				sequence = DG.Tweening.DOTween.Sequence ();
				float animationDuration = 0.5f;
				
				DG.Tweening.Tween scaleDown = _challengeToRemove.transform.DOScale(UnityEngine.Vector3.zero, animationDuration).SetEase(DG.Tweening.Ease.InBack);
				
				sequence.Append(scaleDown);
			}
			catch {
				sequence = null;
			}
			return sequence;
		}
	}

	/// <summary>
	/// Unlocks the paths reached by the caravan and creates
	/// their missions, chests and the caravan upgrade.
	/// </summary>
	[System.Serializable]
	public partial class MapManagerGenerateAndUnlockPathsState : FSM.FSMState {
		/// <summary>
		/// The order matters here. UnlockNewPath sets isUnlocked, and the mission and chest
		/// builders that follow stop at the first path without it. Chests from the previous run are
		/// destroyed first so they are not duplicated.
		/// </summary>
		public override void Init() {
			base.Init();
			DestroyAllChests();
			ParticleSystemManager.Instance.CacheParticleSystem(missionChestAppearParticles, false);

			myOwner = owner as MapManager;
			campaignProgress = GameFSM.gameData.progress.GetCampaignProgress (DEFAULT_CAMPAIGN_ID);
			
			if (campaignProgress == null) {
				campaignProgress = new GameProgress.CampaignProgress ();
				GameFSM.gameData.SetCampaignProgress(DEFAULT_CAMPAIGN_ID, campaignProgress);
			}
			
			newUnlockedPath = UnlockNewPath ();
			CreateCampaignMissions ();
			CreateMissionChests ();
			CreateChestsWithHardCoins ();

			//we ask for the info here to test if we are receiving all the news, even the medatada at app start without to wait to go to wordlmap
			Engagement engagement = new Engagement("WorlMapTestError");
			DDNA.Instance.RequestEngagement(engagement, delegate(Dictionary<string, object> response, bool requestError){
			});
		}
		
		/// <summary>
		/// Clears the clouds of every newly unlocked path at once except the last, which gets the
		/// animated reveal. Idle follows when the animation ends, or at once if no path is new.
		/// </summary>
		public override void Enter(System.Collections.Hashtable _parameters) {
			base.Enter(_parameters);

			if (newUnlockedPath.Count > 0) {
				int i = 0;
			
				for (; i < newUnlockedPath.Count - 1; ++i) {
					newUnlockedPath[i].ClearClouds(0f);
				}
			
				unlockPathCoroutine = myOwner.StartCoroutine(UnlockPathWithAnimation (newUnlockedPath [newUnlockedPath.Count - 1], delegate {
					ChangeState(myOwner.idleState);
				}));
			} else {
				ChangeState(myOwner.idleState);
			}
		}
	
		/// <summary>
		/// Stopping the coroutine early skips its callback. The state change that led here has
		/// already left this state anyway.
		/// </summary>
		public override void Exit(FSM.FSMState _nextState) {
			base.Exit(_nextState);
			newUnlockedPath.Clear ();
			if (unlockPathCoroutine != null) {
				myOwner.StopCoroutine(unlockPathCoroutine);
			}
		}

		/// <summary>
		/// maxDistance is the caravan level, or 0 without a caravan, so paths "Path 0" to "Path N"
		/// are visited. Example: level 2 checks Path 0, 1 and 2. Only the paths that UnlockPath
		/// reports as new are returned, for the reveal animation.
		/// </summary>
		private List<MissionPath> UnlockNewPath() {
			List<MissionPath> unlockedPath = new List<MissionPath> ();

			int maxDistance = 0;
			int[] caravanLevel = GameFSM.gameData.GetBuildingLevels (caravan.GetOriginalPrefabName ());
			
			if (caravanLevel.Length > 0 && caravanLevel [0] > 0) {
				maxDistance = caravanLevel [0];
			}

			for (int i = 0; i <= maxDistance; ++i) {
				string id = string.Format("Path {0}", i);
				MissionPath currentPath = FindPath(id);

				if(currentPath != null) {
					bool isPathUnlocked = UnlockPath(currentPath);

					if (isPathUnlocked) {
						unlockedPath.Add(currentPath);
					}
				}
				
				// The caravan upgrade button goes on the farthest reached path. Once the caravan level
				// equals the distance of the last path in the array, the button goes.
				if(i == maxDistance && maxDistance != myOwner.paths [myOwner.paths.Length - 1].availableAtCaravanDistance) {
					// currentPath can be null when no path has that id. CreateCaravanUpgrade then
					// does nothing and keeps any existing button.
					CreateCaravanUpgrade(currentPath);
				} else if (i == maxDistance && myOwner.Caravan3DButton != null) {
					Destroy (myOwner.Caravan3DButton.gameObject);
				}
			}

			return unlockedPath;
		}

		/// <summary>
		/// Every reached path is flagged unlocked and shown. It counts as newly unlocked only when
		/// UnlockPathIfNeeded returns true and the path is not "Path 0", so the first path never
		/// gets a reveal. Paths that do not count have their clouds cleared instantly.
		/// </summary>
		private bool UnlockPath(MissionPath _path) {
			bool unlocked = false;
			_path.isUnlocked = true;

			_path.Toggle (true);
			unlocked = campaignProgress.UnlockPathIfNeeded (_path.id);

			if (unlocked && _path.id == "Path 0") {
				unlocked = false;
			}

			if (!unlocked) {
				_path.ClearClouds(0f);
			}

			return unlocked;
		}

		/// <summary>
		/// Returns false for a path already flagged isUnlocked. For other paths it compares
		/// availableAtCaravanDistance with travelDistanceLevels at index level minus 1, so level 2
		/// reads index 1; without a caravan level the limit is 0.
		/// </summary>
		public bool IsPathUnlocked(MissionPath _path)
		{
			bool res = false;

			if (!_path.isUnlocked)
			{
				int[] caravanLevel = GameFSM.gameData.GetBuildingLevels (caravan.GetOriginalPrefabName ());
				int minLevelToUnlockFurtherPath = 0;

				if (caravanLevel != null && caravanLevel.Length > 0 && caravanLevel[0] > 0)
				{
					minLevelToUnlockFurtherPath = caravan.travelDistanceLevels[caravanLevel[0] - 1];
				}
				res = _path.availableAtCaravanDistance <= minLevelToUnlockFurtherPath;
			}

			return res;
		}

		/// <summary>
		/// Linear search by id over the owner's paths, returning null when nothing matches.
		/// </summary>
		private MissionPath FindPath(string _id) {
			MissionPath currentPath;
			MissionPath[] paths = myOwner.paths;

			for (int i = 0; i < paths.Length; i++) {
				currentPath = paths[i];
				if (currentPath.id == _id) {
					return currentPath;
				}
			}

			return null;
		}

		/// <summary>
		/// Walks the unlocked paths in order, stopping at the first locked one. It numbers the
		/// non-null missions with one index shared across all paths, marks played missions
		/// available, and remembers the last played mission by its path and mission index.
		/// </summary>
		private void CreateCampaignMissions() 
		{
			int globalMissionIndex = 0;

			//We need to know which is the next mission and which path is it
			int idLastAvailablePath = -1;
			int idLastAvailableMission = -1;
			int idFirstUnplayedPath = -1;
			int idFirstUnplayedMission = -1;
			
			Transform cameraTransform = null;
			if (Camera.main != null) {
				cameraTransform = Camera.main.transform;
			}
			
			for (int p = 0; p < myOwner.paths.Length; p++) 
			{
				MissionPath path = myOwner.paths [p];
				if (!path.isUnlocked)
				{
					break;
				}
				GameProgress.CampaignProgress.PathProgress pathProgress = campaignProgress.GetPathProgress (path.id);

				for (int j = 0; j < path.campaignMissions.Length; j++) 
				{
					CampaignMapMission campaignMapMission = path.campaignMissions [j];
					if (campaignMapMission == null) 
					{
						continue;
					}

					//We need to remember the id
					string missionName = campaignMapMission.mission.GetName();
					if (pathProgress.IsMissionPlayed(missionName)) 
					{
						campaignMapMission.isAvailable = true;
						idLastAvailablePath = p;
						idLastAvailableMission = j;
					} else 
					{
						idFirstUnplayedPath = p;
						idFirstUnplayedMission = j;
					}
					
					// Each mission button is created once. Later runs reuse it, run Setup again,
					// and point its Billboard at the current main camera, because the camera can
					// differ between map visits.
					if (campaignMapMission.uiBtn == null) 
					{
						//Create the mission button
						AbstractMissionButton missionButton = Instantiate (campaignMissionPrefab);
						CampaignMissionButton btnMissionCampaign = (missionButton as CampaignMissionButton);
						btnMissionCampaign.GlobalMissionIndex = globalMissionIndex;
						missionButton.transform.SetParent (campaignMapMission.transform);
						missionButton.transform.localPosition = Vector3.zero;
						missionButton.Setup(campaignMapMission);
					}
					else
					{
						campaignMapMission.uiBtn.Setup(campaignMapMission);
						Billboard billboard = campaignMapMission.uiBtn.GetComponent<Billboard>();
						billboard.cameraTransform = cameraTransform;
					}
					globalMissionIndex++;
				}
			}

			//Missions left unplayed before the last played one get their result created
			bool unplayedBeforeLastAvailable = idFirstUnplayedPath <= idLastAvailablePath && idFirstUnplayedMission <= idLastAvailableMission;
			if (unplayedBeforeLastAvailable)
			{
				for (int p = 0; p < myOwner.paths.Length; p++) 
				{
					MissionPath path = myOwner.paths [p];
					if (!path.isUnlocked)
					{
						break;
					}
					GameProgress.CampaignProgress.PathProgress pathProgress = campaignProgress.GetPathProgress (path.id);

					for (int j = 0; j < path.campaignMissions.Length; j++) 
					{
						CampaignMapMission campaignMapMission = path.campaignMissions [j];
						if (campaignMapMission == null) 
						{
							continue;
						}

						string missionName = campaignMapMission.mission.GetName();
						// Creates a result only for unplayed missions whose path index and mission
						// index are both at or below those of the last played mission.
						if (!pathProgress.IsMissionPlayed(missionName) && idLastAvailablePath >= p && idLastAvailableMission >= j)
						{
							GameFSM.gameData.progress.CreateOrGetCampaignResult(DEFAULT_CAMPAIGN_ID, path.id, missionName);
						}
					}
				}
			}

			//We look for the first unplayed
			CampaignMapMission nextMissionToPlay = null;
			// Chooses the next mission. With nothing played, it is path 0 mission 0. If the last
			// played mission is not the final one in its path, it is the next one there. Otherwise
			// it is mission 0 of the following path. Example: last played index 4 in a path of 5
			// leads to the next path's mission 0.
			if (idLastAvailablePath == -1 && idLastAvailableMission == -1) 
			{
				nextMissionToPlay = myOwner.paths[0].campaignMissions[0];
			}
			else if(idLastAvailableMission < myOwner.paths[idLastAvailablePath].campaignMissions.Length - 1) 
			{
				nextMissionToPlay = myOwner.paths[idLastAvailablePath].campaignMissions[idLastAvailableMission + 1];
			} 
			else if (idLastAvailablePath + 1 < myOwner.paths.Length) 
			{
				nextMissionToPlay = myOwner.paths[idLastAvailablePath + 1].campaignMissions[0];
			}
			
			//We set up the button of the next mission
			if (nextMissionToPlay != null)
			{
				nextMissionToPlay.isAvailable = true;
				// If the button is not a CampaignMissionButton, LastCampaignMission3DButton
				// becomes null and lastAvailableStoryMission keeps its old value.
				CampaignMissionButton campaignMissionButton = (nextMissionToPlay.uiBtn as CampaignMissionButton);
				myOwner.LastCampaignMission3DButton = campaignMissionButton;
				if (campaignMissionButton != null) 
				{
					campaignMissionButton.Setup(nextMissionToPlay);
					GameFSM.gameData.lastAvailableStoryMission = nextMissionToPlay.mission.name;
				}
			}
			else
			{
				// Reached only when every mission on the last played path is done and no path
				// follows it. The last played mission's button stays the target.
				myOwner.LastCampaignMission3DButton = myOwner.paths[idLastAvailablePath].campaignMissions[idLastAvailableMission].uiBtn;
				GameFSM.gameData.lastAvailableStoryMission = null;
			}
		}
		
		/// <summary>
		/// Creates the chests with hard coins.
		/// </summary>
		private void CreateChestsWithHardCoins() {
			// Chests with hardcoins positions
			List<Transform> availablePoints = new List<Transform>();
			
			// Saved entries have the form "pathId-pointName", split on '-'. They restore the
			// chests that were still unopened without choosing new points.
			string[] chestsPositions = campaignProgress.chestsPositions.ToArray();
			for (int ii = 0; ii < campaignProgress.chestsPositions.Count; ++ii) {
				string chestPosition = chestsPositions[ii];
				string[] info = chestPosition.Split ('-');
				string pathName = info[0];
				string pointName = info[1];
				//Search for the path, and the spawn point, and create the chest there
				MissionPath p = FindPath(pathName);
				foreach(Transform t in p.chestSpawnPoints) {
					if(t.name == pointName) {
						CreateChestAux(t, chestPosition);
						break;
					}
				}
			}
			
			//Next run: each point with no chest, store it
			foreach (MissionPath path in myOwner.paths) {
				if (path.isUnlocked == false)
					break;
				foreach (Transform point in path.chestSpawnPoints) {
					// A point with no children has no chest. Restored chests are parented under
					// their point, so their points are left out here.
					if (point != null && point.childCount == 0) {
						availablePoints.Add (point);
					} 
				}
			}
			//We check how much time has passed since last time we spawned chests.

			if (availablePoints.Count == 0)
				return;
				
			System.DateTime serverTime = TimeManager.Instance.GetServerTime ();
			System.TimeSpan timeSpam = serverTime - campaignProgress.lastPicked;
			double hours = timeSpam.TotalHours;
			
			// Respawns only after more than hoursToRespawnChests hours of server time since
			// lastPicked.
			if (hours > hoursToRespawnChests) {
				// The target count is indexed by the number of path progress entries, capped at
				// the last index. For example, chestCount {2,3,4} with 5 entries gives 4. With no
				// entries, chestCount[0] is used.
				int chestNumber = chestCount[0];
				if ( campaignProgress.pathProgress.Count > 0 ) {
					int temp = campaignProgress.pathProgress.Count;
					if ( temp >= chestCount.Length )
						temp = chestCount.Length - 1;
					chestNumber = chestCount[temp];
				}

				// Only the gap is filled. A target of 4 with 1 unopened chest and 5 free points
				// spawns 3. The clamp keeps the count between zero and the number of free points.
				int chestsToRespawn = chestNumber - campaignProgress.chestsToPick;
				int chestsToSpawn = Mathf.Clamp(chestsToRespawn, 0, availablePoints.Count);
				
				campaignProgress.chestsToPick = chestNumber;
				campaignProgress.lastPicked = serverTime;
				
				for (int i = 0; i < chestsToSpawn; ++i) {
					// Picks random points without replacement, so no point gets two chests.
					int spawnIndex = UnityEngine.Random.Range(0, availablePoints.Count);
					Transform bestAvailablePoint = availablePoints[spawnIndex];
					availablePoints.RemoveAt(spawnIndex);
					
					// The point's third ancestor must be named with the path id, because FindPath
					// on that name is what restores the chest later.
					string parentName = bestAvailablePoint.transform.parent.parent.parent.name;
					string chestPosition = parentName + "-" + bestAvailablePoint.name;
					
					//We store the current chests available to restore them, and not generate new positions if the player reload the game.
					campaignProgress.chestsPositions.Add(chestPosition);
					//We create a chest in the available point
					CreateChestAux(bestAvailablePoint, chestPosition);
				}
			}
		}

		/// <summary>
		/// The chest keeps the point's world position and is turned 180 degrees about the up axis.
		/// Opening it removes its entry from chestsPositions so it is not restored, then applies
		/// the reward. The inactive and active toggle re-runs the chest's OnDisable and OnEnable.
		/// </summary>
		private void CreateChestAux(Transform _point, string _chestId) {
			GameObject chestInstance = Instantiate(chestPrefab);
			chestInstance.transform.position = _point.position;
			chestInstance.transform.SetParent(_point, true);
			chestInstance.transform.Rotate (Vector3.up, 180f);
			//Subscribe to the event to control opening in the future
			chestInstance.GetComponent<ChestController>().OnChestOpened += delegate(ChestController _chest) {
				// tracking Random Chest open
				EventTracker.Instance.UIInteraction("OpenChest", "Random", "3DButton");
				campaignProgress.chestsPositions.Remove(_chestId);
				myOwner.ApplyRewardForRanomMapChests(_chest);
			};
			chestInstance.gameObject.SetActive (false);
			chestInstance.gameObject.SetActive (true);
			chestInstances.Add(chestInstance);
		}

		/// <summary>
		/// A null path leaves any existing button in place. Otherwise the old button is destroyed
		/// and a new one is placed at the path's caravanTransform.
		/// </summary>
		public void CreateCaravanUpgrade(MissionPath _missionPath) {
			if (_missionPath != null) {
				if(myOwner.Caravan3DButton != null) {
					Destroy (myOwner.Caravan3DButton.gameObject);
				}
			} else {
				return;
			}
			
			
			CaravanUpgradeButton lastMissionBtn = Instantiate (caravanUpgradePrefab);
			lastMissionBtn.transform.SetParent(_missionPath.caravanTransform, false);
			lastMissionBtn.transform.localPosition = Vector3.zero;
			
			lastMissionBtn.Initialize (_missionPath);
			
			myOwner.Caravan3DButton = lastMissionBtn;
			
			lastMissionBtn.gameObject.SetActive(false);
			lastMissionBtn.gameObject.SetActive(true);
		}

		/// <summary>
		/// Creates the mission chests.
		/// </summary>
		private void CreateMissionChests()
		{
			foreach (MissionPath path in myOwner.paths) {
				if(path.isUnlocked == false)
					break;
				
				foreach (var misonChestInMap in path.missionChests) {
					if(!misonChestInMap.CanInstantiateChest(path.id)) 
						continue;
					
					ChestController missionChest = Instantiate(missionChestPrefab);
					
					missionChest.transform.SetParent(misonChestInMap.transform);
					missionChest.transform.localPosition = Vector3.zero;
					missionChest.transform.localRotation = Quaternion.identity;
					
					missionChest.OnChestOpened += delegate(ChestController chest) {
						EventTracker.Instance.UIInteraction("OpenChest", "Mission", "3DButton");
					};
					misonChestInMap.Initialize(missionChest, path.id);
					
					missionChest.gameObject.SetActive(false);
					missionChest.gameObject.SetActive(true);
					
					chestInstances.Add(missionChest.gameObject);
				}
			}
		}
		
		/// <summary>
		/// Destroys every tracked chest GameObject and empties the list, so the outer loop runs
		/// once. Unity carries out Destroy at the end of the frame.
		/// </summary>
		void DestroyAllChests() {
			while (chestInstances != null && chestInstances.Count > 0) {
				var currentCh = 0;
				
				while (currentCh < chestInstances.Count) {
					// all chest will be removed
					Destroy(chestInstances[currentCh]);
					
					// go to next one
					currentCh++;
				}
				chestInstances.Clear();
			}
		}
		
		/// <summary>
		/// Timeline: the path's chests are hidden, then 1.5 s pass. The camera moves to the clouds,
		/// 1 s passes, and the clouds clear over 3 s. Then each chest appears 0.2 s after the
		/// previous one. Three chests take about 6.1 s before the callback runs.
		/// </summary>
		public IEnumerator UnlockPathWithAnimation(MissionPath _path, System.Action _animationEnds) {
			/* Hide the chests of the path until the clouds are gone */
			MissionChestInMap[] missionChests = _path.missionChests;
			for (int i = 0; i < missionChests.Length; ++i) {
				missionChests[i].gameObject.SetActive(false);
			}
			yield return new WaitForSeconds (1.5f);
			
			/* Move the camera to the clouds and clear them */
			CameraBehaviour.Instance.GoTo(_path.cloudsParent.transform.position, 0.5f, true, 1f);
			yield return new WaitForSeconds(1f);
			
			_path.ClearClouds (3f);
			yield return new WaitForSeconds(3f);
				
			missionChests = _path.missionChests;
			for (int j = 0; j < missionChests.Length; ++j) {
				MissionChestInMap chest = missionChests[j];
				
				chest.AppearAnimation();
				ParticleSystemManager.Instance.Play (missionChestAppearParticles, chest.transform.position, false);
				SoundManager.Instance.Play2DSound(missionChestAppearSound, SoundManager.SoundMangerAudiomixers.MAP);
				yield return new WaitForSeconds(0.2f);
			}
				
			if(_animationEnds != null)
				_animationEnds.Invoke();
		}
	}

	[System.Serializable]
	public partial class MapManagerGenerateBossesState : FSM.FSMState {
		/// <summary>
		/// The 3 s safety timer limits how long the state waits once no boss is being generated.
		/// </summary>
		public override void Init() {
			base.Init();
			myOwner = owner as MapManager;
			m_safetyTimer = 3;
			CreateBosses();
		}
		
		public override void Enter(System.Collections.Hashtable _parameters) {
			base.Enter(_parameters);
		}
		
		public override void Exit(FSM.FSMState _nextState) {
			base.Exit(_nextState);

			if (coroutine != null) 
			{
				myOwner.StopCoroutine(coroutine);
			}
		}
		
		/// <summary>
		/// While a boss is being generated, the state waits for its callback to set bossGenerated
		/// and then decides about the dialog. After that it goes back to idle when finished, or
		/// when the timer runs out. The timer uses unscaled time, so a time scale of zero does not
		/// stall it.
		/// </summary>
		public override void Update() {
			base.Update();

			if (generatingBoss) 
			{
				//Boss ready? -> Dialog
				if (bossGenerated) 
				{
					generatingBoss = false;
					BossIsReady();
				}
			} else 
			{
				if (!generatingBoss && hasFinished) 
				{
					ChangeState(myOwner.idleState);
				}
				else if (m_safetyTimer > 0) 
				{
					m_safetyTimer -= Time.unscaledDeltaTime;
				} 
				else 
				{
					ChangeState(myOwner.idleState);
				}
			}
		}
		
		//The first time we call it, we need to generate the data, and then when the boss is 
		//ready, show the dialog. If we are returning to the map from the calendar, we need
		//to create the data and when we are ready, show the dialog
		private void CreateBosses() {
			// Looks for boss missions, meaning those with a MapBossInfo, on unlocked paths whose
			// normal difficulty is not yet played. When CreateBoss returns true, the scan stops
			// and only that one boss is prepared. If no boss is generated, the state finishes at
			// once.
			bool stopCreatingData = false;
			
			foreach (MissionPath path in myOwner.paths) {
				if (path.isUnlocked == false)
					break;
				for (int i = 0; i < path.campaignMissions.Length; ++i) {
					CampaignMapMission campaignMapMission = path.campaignMissions [i];
					
					//Check if a boss data have to be created
					MapBossInfo info = campaignMapMission.GetComponent<MapBossInfo> ();
					if (info != null) {
						if (!campaignMapMission.mission.IsAlreadyPlayed(MatchDifficulties.NORMAL)) {
							generatingBoss = true;
							bossGenerated = false;
							stopCreatingData = info.CreateBoss (campaignMapMission.mission, delegate() {
								pendingBossToShowDialog = info;
								bossGenerated = true;
							});
							
							//Only one data.
							if (stopCreatingData)
								break;
						} 
					}
				}
				//Only one data.
				if (stopCreatingData)
					break;
			}

			if (!generatingBoss)
				hasFinished = true;
		}
		
		/// <summary>
		/// Finished at once unless a dialog coroutine was started, which sets hasFinished itself.
		/// </summary>
		private void BossIsReady() {
			if (pendingBossToShowDialog != null) 
			{
				bool thereIsCoroutine = ShowBossDialogIfNeeded(pendingBossToShowDialog);
				hasFinished = !thereIsCoroutine;
			} 
			else 
			{
				hasFinished = true;
			}
		}
		
		/// <summary>
		/// No dialog is shown while a tutorial is active. currentBossLevel remembers which boss's
		/// dialog was last shown, so each boss speaks once. The owner is activated first because a
		/// coroutine cannot start on an inactive GameObject.
		/// </summary>
		private bool ShowBossDialogIfNeeded(MapBossInfo _mapBossInfo) {
			bool s = false;
			
			if (myOwner != null ) {
				if (myOwner.tutorial != null && myOwner.tutorial.IsSomeTutorialActive ())
					return false;
			}

			//If the user have not been saw the dialog: play it
			if (_mapBossInfo.Match.GetName () != GameFSM.gameData.currentBossLevel) {
				GameFSM.gameData.currentBossLevel = _mapBossInfo.Match.GetName ();
				if (myOwner.gameObject.activeInHierarchy == false){
					myOwner.gameObject.SetActive(true);
				}

				//I play the dialog
				coroutine = myOwner.StartCoroutine (DialogCoroutine (_mapBossInfo));
				s = true;
			}
			
			return s;
		}
		
		/// <summary>
		/// The dialog starts at 75% of the camera travel time, and the state finishes 0.3 s later.
		/// </summary>
		private IEnumerator DialogCoroutine(MapBossInfo _mapBossInfo) {
			//Wait for the camera to travel
			CameraBehaviour.Instance.GoTo (_mapBossInfo.bossAnchor.position, 0.2f, true, cameraTravelingTime);
			yield return new WaitForSeconds (cameraTravelingTime * 0.75f);
			
			//Shout for X seconds.
			_mapBossInfo.ShowDialog ();
			
			float shoutTime = 0.3f;
			yield return new WaitForSeconds (shoutTime);
			
			this.hasFinished = true;
		}
	}

	[System.Serializable]
	public partial class MapManagerGenerateSinglePlayerEventState : FSM.FSMState {
		/// <summary>
		/// Camera travel time used for the announce animation and for the focus move that
		/// MoveCameraToEventNextTimeWeEnterInMap requests.
		/// </summary>
		public static float MOVE_CAMERA_TIME_TO_NEW_SINGLE_PLAYER_EVENT = 0.8f;

		public List<SinglePlayerEventMissionButton> SinglePlayersEventsButtonsCreated { get; private set; }

		/// <summary>
		/// Buttons from the previous run are cleared first. The chain of checks continues only
		/// while the city timer, the current event and its private prerequisites all allow it. A
		/// new event is not placed here; Enter announces it. A known event is shown while it is
		/// unfinished or has a reward to claim, and while it is unclaimed or replayable.
		/// </summary>
		public override void Init() {
			base.Init();
			myOwner = owner as MapManager;
			
			gameData = GameFSM.gameData;

			ClearAllSingleplayerEvents();

			if (SinglePlayerEventsCityTimer.CanShowEvents() == false)
				return;
			
			// Load the instrucciones particle system in cache
			ParticleSystemManager.Instance.CacheParticleSystem(singlePlayerEventAppearParticles, false);
			SinglePlayersEventsButtonsCreated = new List<SinglePlayerEventMissionButton>();
			bool eventAlreadyHaseBeenSpotted = false;

			currentEvent = LiveEventManager.Instance.currentEvent;
			if (currentEvent == null)
				return;
			string errLog = null;
			if (false == currentEvent.MeetPrivatePreRequiremenets(out errLog))
				return;

			if (currentEvent.ThereIsLiveMathesAndCanBePlayed()) {
				if (currentEvent.CanBePreviewed() == false && currentEvent.HasStarted() == false)
					return;

				LiveEventData liveEventData = gameData.GetLiveEventData(currentEvent.GetEventDataID());
				if (liveEventData == null)
					return;

				if (liveEventData.isNew) {
					eventAlreadyHaseBeenSpotted = true;
				} else if ((currentEvent.HasFinished() == false || liveEventData.hasRewardToBeClaimed) &&
				           (liveEventData.isClaimed == false || currentEvent.CanBeReplayed)) {
					CreateSinglePlayerEvent(currentEvent);
				}
			} else {
				// With no playable live matches, an event that still has a reward to claim gets a
				// claim-only building.
				LiveEventData liveEventData = gameData.GetLiveEventData(null);
				if (liveEventData != null && liveEventData.hasRewardToBeClaimed) {
					CreateLiveEventToBeClaimed(liveEventData);
				}
			}
		}
		
		/// <summary>
		/// A new event gets the announce animation. A known event gets a camera move only when
		/// MoveCameraToEventNextTimeWeEnterInMap asked for one, and the request is cleared after
		/// one check. The state always goes on to idle from here.
		/// </summary>
		public override void Enter(System.Collections.Hashtable _parameters) {
			base.Enter(_parameters);

			SerializableLiveEvent liveEvent = LiveEventManager.Instance.currentEvent;
			
			if (liveEvent == null || liveEvent.ThereIsLiveMathesAndCanBePlayed() == false) {
				ChangeState(myOwner.idleState);
				return;
			}

			if (liveEvent.HasFinished() == false && SinglePlayerEventsCityTimer.CanShowEvents()) {
				string errLog = null;
				if (liveEvent.MeetPrivatePreRequiremenets(out errLog)) {
					LiveEventData liveEventData = gameData.GetLiveEventData(liveEvent.GetEventDataID());
					RandomMapMission freePosition  = GetNewFreePosition();
					
					// instantiate the new prefab if needed, when alredy exit we instantiate it everytime we enter to the
					//the worldMap, when it's a new event we play an animation and store the event, in this way, the target not
					//be save if we don't play the animation to announce it
					if (liveEventData != null && liveEventData.isNew) {
						CreateNewSinglePlayerEvent (currentEvent, freePosition);
					} else if (liveEventData != null && true == MOVE_CAMERA_TO_THE_EVENT) {
						LiveEventData currentEventData = gameData.GetLiveEventData(currentEvent.GetEventDataID());
						RandomMapMission fp = SearchAnchorInMap (currentEventData);

						if (fp != null) {
							CameraBehaviour.Instance.GoTo (fp.transform.position, 0.2f, true, MOVE_CAMERA_TIME_TO_NEW_SINGLE_PLAYER_EVENT);
						}
					}
				}
				MOVE_CAMERA_TO_THE_EVENT = false;
			}
			ChangeState(myOwner.idleState);
		}
		
		/// <summary>
		/// Saves on every exit. That stores the cleared isNew flag and the anchor written by
		/// CreateNewSinglePlayerEvent.
		/// </summary>
		public override void Exit(FSM.FSMState _nextState) {
			base.Exit(_nextState);
			if (this.firstInit) {
				this.firstInit = false;
			}

			SaveGameManager.Instance.SaveGame ();
		}
		
		#region Single Player Event functions
		/// <summary>
		/// Sets the flag that Enter reads and clears on the next map entry.
		/// </summary>
		public static void MoveCameraToEventNextTimeWeEnterInMap() {
			MOVE_CAMERA_TO_THE_EVENT = true;
		}

		/// <summary>
		/// Picks uniformly among the free spawn points, and returns null when there are none.
		/// </summary>
		public RandomMapMission GetNewFreePosition()
		{
			RandomMapMission freePoint = null;
			List<RandomMapMission> freePositions = new List<RandomMapMission>();

			freePositions = GetFreeSinglePlayerEventSpawnPoints();

			if ( freePositions != null &&
			     freePositions.Count > 0)
			{
				freePoint = freePositions[UnityEngine.Random.Range(0,freePositions.Count)];
			}

			return freePoint;
		}
		
		/// <summary>
		/// Reuses the saved anchor while it is still free, and otherwise picks a random free point.
		/// If no point is free, nothing is created.
		/// </summary>
		public void CreateSinglePlayerEvent(SerializableLiveEvent liveEvent) {
			LiveEventData liveEventData = gameData.GetLiveEventData(liveEvent.GetEventDataID());
			RandomMapMission fp = SearchAnchorInMap (liveEventData);
			
			List<RandomMapMission> freePositions = new List<RandomMapMission> ();
			freePositions = GetFreeSinglePlayerEventSpawnPoints ();

			if (fp == null) {
				// put it in a new zone
				fp = GetNewFreePosition ();
			} else {
				if (!freePositions.Contains (fp)) {
					// put it in a new zone
					fp = GetNewFreePosition ();
				}
			}
			
			if (fp != null) {
				AbstractMissionButton btn = InstantiateSinglePlayerEvent (fp, liveEvent);
				btn.gameObject.SetActive (false);
				btn.gameObject.SetActive (true);

				SinglePlayerEventMissionButton singlePlayerButton = (btn as SinglePlayerEventMissionButton);
				singlePlayerButton.Setup(liveEvent);
				SinglePlayersEventsButtonsCreated.Add(singlePlayerButton);
			}
		}
		
		/// <summary>
		/// isNew is cleared and the anchor saved only when a free point exists, so an event with no
		/// room stays new and is tried again on the next visit. The button stays hidden until the
		/// animation shows it.
		/// </summary>
		public void CreateNewSinglePlayerEvent(SerializableLiveEvent _liveEvent, RandomMapMission _randomMapMission) {
			LiveEventData liveEventData = gameData.GetLiveEventData(_liveEvent.GetEventDataID());
			RandomMapMission freePointSelected = GetNewFreePosition ();
			
			if (freePointSelected != null) {
				liveEventData.isNew = false;
				
				AbstractMissionButton btn = InstantiateSinglePlayerEvent (freePointSelected, _liveEvent);
				
				btn.gameObject.SetActive (false);
				liveEventData.SetPathAndCityTrasnformId(freePointSelected.GetPathname(), freePointSelected.transform.name);

				SinglePlayerEventMissionButton singlePlayerButton = (btn as SinglePlayerEventMissionButton);
				singlePlayerButton.Setup(_liveEvent);
				SinglePlayersEventsButtonsCreated.Add(singlePlayerButton);

				// Runs on GameFSM.Instance, so it outlives this state's exit and the
				// StopAllCoroutines in ExitScene.
				GameFSM.Instance.StartCoroutine (CreateSinglePlayerEventAnimation (freePointSelected, singlePlayerButton));
			}
		}

		public void CreateLiveEventToBeClaimed(LiveEventData liveEventData) {
			RandomMapMission freePosition = SearchAnchorInMap (liveEventData);

			if (freePosition == null) {
				// put it in a new zone
				freePosition = GetNewFreePosition ();
			} else {
				List<RandomMapMission> freePositions = new List<RandomMapMission> ();
				freePositions = GetFreeSinglePlayerEventSpawnPoints ();
				if (!freePositions.Contains (freePosition)) {
					// put it in a new zone
					freePosition = GetNewFreePosition ();
				}
			}
			
			if (freePosition != null) {
				AbstractMissionButton btn = InstantiateSinglePlayerEvent (freePosition);
				btn.gameObject.SetActive (false);
				btn.gameObject.SetActive (true);

				SinglePlayerEventMissionButton singlePlayerButton = (btn as SinglePlayerEventMissionButton);
				singlePlayerButton.Setup(null);
				SinglePlayersEventsButtonsCreated.Add(singlePlayerButton);
			}
		}

		/// <summary>
		/// The prefab is the event's world-map prefab path, or the default building when there is
		/// no event or the path is empty. The point gets a fresh RandomMatchSnapshot, which
		/// ClearAllSingleplayerEvents sets back to null next time.
		/// </summary>
		public AbstractMissionButton InstantiateSinglePlayerEvent(RandomMapMission _freePosition, SerializableLiveEvent _event = null)
		{
			string path = "";
			
			if (_event != null && !string.IsNullOrEmpty(_event.GetLiveMatches().GetWorldMapPrefabPath()))
				path = _event.GetLiveMatches().GetWorldMapPrefabPath();
			else
				path = "DefaultSinglePlayerEventWorldMapBuilding";
				
			GameObject prefab = Resources.Load (path) as GameObject;
			GameObject btn = GameObject.Instantiate (prefab);
			
			m_missionButton = btn;

			btn.transform.SetParent (_freePosition.transform, false);
			btn.transform.localPosition = btn.GetComponent<SinglePlayerEventMissionButton>().positionToSetTheBuilding;
			
			RandomMatchSnapshot randomMatchSnapshot = new RandomMatchSnapshot();
			_freePosition.SetRandomMatchSnapshot(randomMatchSnapshot, 0);
			AbstractMissionButton returnValue = btn.GetComponent<AbstractMissionButton>();
			
			SinglePlayerEventMissionButton singlePlayerButton = btn.GetComponent<SinglePlayerEventMissionButton>();
			if(singlePlayerButton != null && singlePlayerButton.chest != null) {
				singlePlayerButton.chest.gameObject.SetActive(false);
				singlePlayerButton.chest.gameObject.SetActive(true);
			}
			
			return returnValue;
		}

		/// <summary>
		/// Moves the camera to the point, shows the button after 0.5 s with the normal-challenge
		/// appear animation, and changes to idle only if this state is still current.
		/// </summary>
		public IEnumerator CreateSinglePlayerEventAnimation(RandomMapMission _freePoint, SinglePlayerEventMissionButton _button)
		{
			float cameraTravelTime = MOVE_CAMERA_TIME_TO_NEW_SINGLE_PLAYER_EVENT;
			CameraBehaviour.Instance.GoTo (_freePoint.transform.position, 0.2f, true, cameraTravelTime);
			yield return new WaitForSeconds (0.5f);
			
			if (_button != null) {
				_button.gameObject.SetActive (true);
				myOwner.generateNormalChallenges.AppearAnimation(_button.gameObject);
			}
			if (this.myOwner != null && this.myOwner.Fsm.GetCurrentState() == this) {
				this.myOwner.StartCoroutine (this.DelayedExit (0.0f));
			}
		}

		private IEnumerator DelayedExit(float _delay) {
			yield return new WaitForSeconds (_delay);
			
			this.ChangeState (myOwner.idleState);
		}
		

		/// <summary>
		/// Collects the non-null points on unlocked paths for which ItsFree holds, stopping at the
		/// first locked path.
		/// </summary>
		public List<RandomMapMission> GetFreeSinglePlayerEventSpawnPoints()
		{
			List<RandomMapMission> freeSinglePlayerEvents = new List<RandomMapMission>();

			foreach (MissionPath path in myOwner.paths) {
				if (path.isUnlocked == false)
					break;
				foreach(RandomMapMission rmm in path.singlePlayerEvents) {
					//if there is not one to be invoked
					if (rmm == null)
						continue;

					if (rmm.ItsFree())
					{
						freeSinglePlayerEvents.Add (rmm);
					}
				}
			}
			
			return freeSinglePlayerEvents;
		}

		/// <summary>
		/// Finds the free point whose path name and GameObject name match the ids saved in the
		/// event data, or returns null.
		/// </summary>
		private RandomMapMission SearchAnchorInMap(LiveEventData eventData) {
			RandomMapMission livePoint = null;
			string path = null;
			string name = null;
			
			foreach (MissionPath p in myOwner.paths) {
				// If the player have selected a city that is not unlocked, then other random one
				if (false == p.isUnlocked)
					break;

				path = eventData.GetPathId();
				name = eventData.GetCityId();
				
				foreach (RandomMapMission rmm in p.singlePlayerEvents) {
					//if there is not one to be invoked
					if (rmm == null)
						continue;

					if (rmm.GetPathname () == path && 
					    rmm.transform.name == name &&
					    rmm.ItsFree()
					    ) {
						livePoint = rmm;
						break;
					}
				}
			}
			
			return livePoint;
		}

		/// <summary>
		/// Resets the snapshots on every unlocked path. It skips locked paths rather than stopping
		/// at them. It then destroys the buttons created on the last run.
		/// </summary>
		private void ClearAllSingleplayerEvents()
		{
			MissionPath currentMissionPath = null;

			RandomMapMission cMapMission = null;
			
			for (int i = 0; i < myOwner.paths.Length; ++i) {
				currentMissionPath = myOwner.paths[i];
				if (currentMissionPath.isUnlocked == false)
					continue;

				for (int j = 0; j < currentMissionPath.singlePlayerEvents.Length; ++j) {
					cMapMission = currentMissionPath.singlePlayerEvents[j];

					if ( cMapMission != null )
					{
						cMapMission.RandomMatchSnapshot = null;
					}
				}
			}

			if (SinglePlayersEventsButtonsCreated != null) {
				for (int ii = 0; ii < SinglePlayersEventsButtonsCreated.Count; ++ii) {
					Destroy (SinglePlayersEventsButtonsCreated[ii].gameObject);
				}
				SinglePlayersEventsButtonsCreated.Clear();
			}
		}
		
		#endregion
	}
	
	[System.Serializable]
	public partial class MapManagerIdleState : FSM.FSMState {
		/// <summary>
		/// Steps the map through its start-up sequence and stays as the resting state afterwards.
		/// </summary>
		public MapManagerIdleState()
		{
		}
		
		/// <summary>
		/// Each Init restarts the sequence from NONE, so a new Initialize replays every step.
		/// </summary>
		public override void Init() {
			base.Init();

			myOwner = owner as MapManager;
			currentProgress = MapProgress.NONE;
		}
		
		/// <summary>
		/// Each entry moves progress forward by one and notifies listeners before it switches
		/// states. The entry that reaches MAP_INI_FINISHED falls to default and does not save; only
		/// later entries save. Any other value missing from the switch leaves the FSM in idle with
		/// progress stuck there.
		/// </summary>
		public override void Enter(System.Collections.Hashtable _parameters) {
			base.Enter(_parameters);

			if(currentProgress == MapProgress.MAP_INI_FINISHED) {
				SaveGameManager.Instance.SaveGame();
			} else {
				currentProgress = currentProgress + 1;
				if (OnMapProgressChange != null) 
				{
					OnMapProgressChange(currentProgress);
				}

				switch (currentProgress) 
				{
				case MapProgress.GENERATE_EPIC_CHALLENGES:
					ChangeState(myOwner.generateEpicChallenges);
					break;
				case MapProgress.GENERATE_HARD_CHALLENGES:
					ChangeState(myOwner.generateHardChallenges);
					break;
				case MapProgress.GENERATE_NORMAL_CHALLENGES:
					ChangeState(myOwner.generateNormalChallenges);
					break;
				case MapProgress.GENERATE_SINGLE_PLAYER_EVENTS:
					ChangeState(myOwner.generateSinglePlayerEvents);
					break;
				case MapProgress.CONSUME_LAST_CHALLENGE:
					ChangeState(myOwner.consumeLastChallengeState);
					break;
				case MapProgress.UNLOCK_NEW_PATH:
					ChangeState(myOwner.generateAndUnlockPathsState);
					break;
				case MapProgress.BOSS_PRESENTATION:
					ChangeState(myOwner.showBossState);
					break;
				default:
					break;
				}
			}
		}

		/// <summary>
		/// True once the final step has been reached. IsIdle reads it.
		/// </summary>
		public bool AllStatesHaveFinished()
		{
			return currentProgress == MapProgress.MAP_INI_FINISHED;
		}

		public override void Exit(FSM.FSMState _nextState) {
			base.Exit(_nextState);
		}
	}
	
	#endregion
}
