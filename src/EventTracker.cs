/*
 * Collects gameplay, tutorial, combat and purchase analytics and sends them to DeltaDNA, AppsFlyer
 * and Facebook from one persistent Unity component. Awake registers the component as the static
 * instance and keeps it across scene loads. Initialize has to run before the event methods,
 * because they read and update the UserAnalyticsData it loads and rely on the SDKs it starts. Each
 * event method builds a GameEvent, adds its parameters, appends shared user info through
 * FillUserInfo and passes the event to a new DDNADesignEvent. Tutorial timing and flags such as
 * the recent-purchase marker live in that shared data, so earlier calls change what later events
 * report.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using DeltaDNA;
using Facebook.Unity;
using System.Runtime.CompilerServices;

public partial class EventTracker : MonoBehaviour {

	/// <summary>
	/// Cached singleton reference, set in Awake and cleared in OnDestroy.
	/// </summary>
	private static EventTracker instance;
	public static EventTracker Instance {
		[MethodImpl(MethodImplOptions.NoInlining)]
		get {
			// On a cache miss the scene is searched. If no EventTracker exists, the getter returns
			// null instead of creating one, so callers must check for null.
			if (instance == null) {
				instance = FindObjectOfType<EventTracker>();
				if (instance == null) {
					return null;
				}
			}
			
			return instance;
		}
	}
	 
	/// <summary>
	/// Saved per-user analytics state that the event methods read and update. It is assigned only
	/// in Initialize.
	/// </summary>
	public UserAnalyticsData AnalyticsData{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get{ return analyticsData; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		private set{ analyticsData = value; }
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void Awake () {

		// The last Awake wins, so a tracker created later overwrites the static reference.
		instance = this;

		DontDestroyOnLoad(gameObject);

		// Outside debug builds the debug flag is forced off whatever the component was set to, so
		// Initialize never turns on DDNA debug logging in release.
		if(!Debug.isDebugBuild){
			showDebugInfo = false;
		}
	}

	// Use this for initialization
	[MethodImpl(MethodImplOptions.NoInlining)]
	void Start () {
		// BusinessEvent is subscribed only if a shop manager already exists when Start runs.
		// OnDestroy removes the same handler under the same check.
		if(ShopManager.Instance != null){
			ShopManager.Instance.OnGHPurchaseSuccesfull += BusinessEvent;
		}

		// The advertising ID is stored only when tracking is enabled. Otherwise the field keeps
		// its previous value and the error message is ignored.
		Application.RequestAdvertisingIdentifierAsync(
			delegate (string _advertisingId, bool _trackingEnabled, string _errorMsg)
			{
				if(_trackingEnabled){
					advertisingId = _advertisingId;
				}
			}
 		);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void OnDestroy () {
		instance = null;
		if(ShopManager.Instance != null){
			ShopManager.Instance.OnGHPurchaseSuccesfull -= BusinessEvent;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Initialize(string _version){

		// The flag is set only at the end, so a second call does nothing and SDK setup runs at
		// most once per tracker.
		if (initialized) {
			return;
		}

		// Saved data is keyed by the type's full name. When Load returns null, a fresh object is
		// used so later event methods always have data to work with.
		AnalyticsData = LocalSaveGame<UserAnalyticsData>.Load(typeof(UserAnalyticsData).ToString(),GameFSM.Instance.writeMode);
		if ( AnalyticsData == null )
		{
			AnalyticsData = new UserAnalyticsData();
		}
		// The same user id is given to DDNA, the neuron layer and AppsFlyer, so all three report
		// under one identity.
		string userId = GameFSM.userSaveGame.GetUserInfo().GetUserId();
		if (logToDDNA) {
			if (showDebugInfo) {
				DDNA.Instance.Settings.DebugMode = true;
				DDNA.Instance.SetLoggingLevel(DeltaDNA.Logger.Level.DEBUG);
			}
			// The developer key is used when the developer menu is on or the build is a debug
			// build. Only a release build with the menu off uses the live key.
			string key = DeveloperMenu.DeveloperMenuEnabled || Debug.isDebugBuild ? DDNADevKey : DDNALiveKey;
			// The client version is set before StartSDK, so the session starts with the version
			// passed in.
			DDNA.Instance.ClientVersion = _version; 
			DDNA.Instance.StartSDK(
				key,
				DDNACollectURL,
				DDNAEngageURL,
				userId
			);
			
			// Device info is sent right after StartSDK, within the same initialization.
			DeviceInfoEvent();

			// The environment follows the same rule as the DDNA key choice above.
			ElmeNex.Neuron.GGNeuronEnvironment environment;
			if (Debug.isDebugBuild || DeveloperMenu.DeveloperMenuEnabled) {
				environment = ElmeNex.Neuron.GGNeuronEnvironment.Dev;
			} else {
				environment = ElmeNex.Neuron.GGNeuronEnvironment.Prod;
			}
			ElmeNex.Neuron.GGNeuron.Instance.Initialize(
				ElmeNex.Neuron.AnalyticsPlatform.DDNA,
				userId,
				environment
			);
		}

		// AppsFlyer setup runs in this order: customer ID, init with the key, app ID, then the
		// conversion-data and in-app validation callbacks, which are routed by receiver and method
		// name. The start-game event is tracked last.
		if (logToAppsFlyers) {
			if (Debug.isDebugBuild || DeveloperMenu.DeveloperMenuEnabled) {
				AppsFlyer.setIsDebug(true);
			}
			AppsFlyer.setCustomerUserID(userId);
			AppsFlyer.init(AppsFlyerAndroidDevKey);
			AppsFlyer.setAppID(AppsFlyerAndroidId);
			AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks");

			AppsFlyer.createValidateInAppListener("AppsFlyerTrackerCallbacks", "onInAppBillingSuccess", "onInAppBillingFailure");
			AppsFlyer.setGCMProjectNumber(AppsFlyerGCMIdForUnistall);
			TrackAppsFlyerEvent(APPSFLYER_START_GAME);
		}

		initialized=true;
	}


	[MethodImpl(MethodImplOptions.NoInlining)]
	public void LastApplicationEnd (string _value) {

		// Reports how the previous session ended; _value is passed through unchanged as endReason.
		GameEvent applicationEnd = new GameEvent("applicationEnd");
		applicationEnd.AddParam("endReason", _value);
		FillUserInfo(ref applicationEnd);
		new DDNADesignEvent(applicationEnd);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SimpleEvent (string _eventId) {
		return;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void TutorialStartEvent (string _tutorialId) {

		// Starting a tutorial is recorded as step 0. That sends tutorialStarted but no
		// tutorialCompleted, and it resets the step timer.
		TutorialStepEvent(_tutorialId, 0);
		
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void TutorialEndEvent (string _tutorialId, int _step) {

		// Tutorial ids are compared with type names, so callers must build the ids with
		// typeof(...).ToString() for these checks to match. Only this tutorial sends the Facebook
		// completion event, and only when Facebook logging is on and the SDK is initialized. A
		// null valueToSum logs the event without a value.
		if(_tutorialId == typeof(SelectCombatGladiatorTutorial).ToString()){
			TrackAppsFlyerEvent(APPSFLYER_FINISH_TUTORIAL);

			if(logToFacebook){

				if (FB.IsInitialized){
					string eventId = "fb_mobile_tutorial_completion";
					float? valueToSum = null;
					var parameters = new Dictionary<string, object>();
					parameters.Add("fb_content_id", _tutorialId);
					FB.LogAppEvent(eventId,valueToSum,parameters);
				}
			}
		}

		// This chain is separate from the check above, so at most one of these two AppsFlyer
		// events fires per call.
		if(_tutorialId == typeof(MultiplayerCity3Tutorial).ToString()){
			TrackAppsFlyerEvent(APPSFLYER_FINISH_MULTIPLAYER_TUTORIAL);
		}
		else if(_tutorialId == typeof(MerchantTutorial).ToString()){
			TrackAppsFlyerEvent(APPSFLYER_FINISH_MERCHANT_TUTORIAL);
		}

		// The final step is reported with _ended true. That skips tutorialStarted and reports
		// _step itself as completed.
		TutorialStepEvent(_tutorialId, _step, true);
		
	}

	/// <summary>
	/// Each call stores the UTC time of the latest step for this tutorial in saved data. It uses
	/// the local-time field tutorialStepStartedDate to time the step that just ended. Example: step
	/// 2 called 30 seconds after step 1 sends tutorialStarted for step 2, then tutorialCompleted
	/// for step 1 with processTime 30.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void TutorialStepEvent (string _tutorialId, int _step, bool _ended=false) {

		float processTime = 0;

		if (!AnalyticsData.tutorialStepDate.ContainsKey(_tutorialId)) {
			AnalyticsData.tutorialStepDate.Add(_tutorialId,DateTime.UtcNow);
		}
		else{
			AnalyticsData.tutorialStepDate[_tutorialId]=DateTime.UtcNow;
		}

		if(!_ended){
			GameEvent tutorialStarted = new GameEvent("tutorialStarted");
			// Each event calls ConsumeRecentPurchase separately, so two events sent in one call
			// can report different values.
			tutorialStarted.AddParam("recentPurchase",AnalyticsData.ConsumeRecentPurchase());
			tutorialStarted.AddParam("tutorialID", _tutorialId);
			tutorialStarted.AddParam("tutorialStep",_step);

			FillUserInfo(ref tutorialStarted);
			new DDNADesignEvent(tutorialStarted);	
		}

		// Step 0 has no previous step, so processTime stays 0 and no completion is sent. The start
		// time is reset on every call.
		if(_step > 0){
			TimeSpan diff = DateTime.Now - tutorialStepStartedDate;
			processTime = (float)diff.TotalSeconds;
		}
		tutorialStepStartedDate = DateTime.Now;

		if (_step > 0) {

			GameEvent tutorialCompleted = new GameEvent("tutorialCompleted");
			tutorialCompleted.AddParam("processTime",Mathf.RoundToInt(processTime));
			tutorialCompleted.AddParam("recentPurchase",AnalyticsData.ConsumeRecentPurchase());
			tutorialCompleted.AddParam("tutorialID", _tutorialId);

			// A step N that is not the final one completes step N-1.
			if(!_ended)
				tutorialCompleted.AddParam("tutorialStep",_step-1);
			else
				tutorialCompleted.AddParam("tutorialStep",_step);

			FillUserInfo(ref tutorialCompleted);
			new DDNADesignEvent(tutorialCompleted);	
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void LevelUpGladiator_OLD(FighterData _fighter){

		if(!AnalyticsData.fightersLevelUpDate.ContainsKey(_fighter.id))
		{
			AnalyticsData.RegisterFighterLevelUpDate(_fighter);
			return;
		}
		AnalyticsData.RegisterFighterLevelUpDate(_fighter);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void CityLevelUpRewardClaim(RewardsRegistry _rewardsRegistry) {
		// City level-up rewards are reported as a levelUp event, with "City" as the level-up name
		// and the reward source.
		GameEvent gameEvent = new GameEvent("levelUp");
		gameEvent.AddParam ("levelUpName", "City");
		FillRewards(ref gameEvent, "City Level Up", _rewardsRegistry);
		FillUserInfo(ref gameEvent);
		new DDNADesignEvent(gameEvent);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void CombatStarted(MatchSnapshot _match, BaseMatch _baseMatch, CombatManager _combatManager) {
		// A match equal to firstCombatBaseMatch sends no missionStarted event.
		if (_baseMatch == firstCombatBaseMatch) {
			return;
		}
		GameEvent TZMissionStarted = new GameEvent("missionStarted");
		// Live-event missions are identified by event id and stage index, with missionSource as a
		// string. Other missions use the snapshot-derived id and the raw type. For campaign
		// matches, missionNum is PathIndex + MissionIndex, so path 2 with mission 3 gives 5.
		// Non-campaign matches outside live events send no missionNum.
		if (_match.IsPartOfLiveEvent()) {
			TZMissionStarted.AddParam("missionID", _match.liveEventId);
			TZMissionStarted.AddParam("missionSource", _match.type.ToString());
			TZMissionStarted.AddParam ("missionNum", _match.stageIndex);
		} else {
			TZMissionStarted.AddParam("missionID", GetMissionIdFromMatchSnapshot(_match));
			TZMissionStarted.AddParam("missionSource", _match.type);
			CampaignMatch campaignMatch = _baseMatch as CampaignMatch;
			if (campaignMatch != null) {
				TZMissionStarted.AddParam ("missionNum", campaignMatch.PathIndex+campaignMatch.MissionIndex);
			}
		}

		TZMissionStarted.AddParam("difficultyCombat", _match.difficulty.ToString());
		TZMissionStarted.AddParam("firstAction", AnalyticsData.ConsumeFirstActionAfterTutorial());			
		TZMissionStarted.AddParam("healthRemainingEnemy", GetFighterHealthAverage(false));
		TZMissionStarted.AddParam("healthRemainingPlayer", GetFighterHealthAverage(true));
		// With no Tutorial instance the mission is reported as not a tutorial.
		if (Tutorial.Instance != null) {
			TZMissionStarted.AddParam("isTutorial", !Tutorial.Instance.isTutorialDone<MissionOneTutorial>());
		} else {
			TZMissionStarted.AddParam("isTutorial", false);
		}
		TZMissionStarted.AddParam("missionName", _match.missionNameKey);	
		TZMissionStarted.AddParam("powerEnemy",GetFighterPowerAverage(false));
		TZMissionStarted.AddParam("powerPlayer",GetFighterPowerAverage(true));

		// The flag is read once and reused, so the same value drives both the ActionAfterPurchase
		// report and the event parameter.
		bool recentPurchase = AnalyticsData.ConsumeRecentPurchase();
		//Purchased inside Combat
		if (recentPurchase) {
			ActionAfterPurchase("Combat", _match.type.ToString(), _baseMatch.GetCosts(_match.difficulty));
		}
		TZMissionStarted.AddParam ("recentPurchase", recentPurchase);
		// CombatEnd builds combatID from the same expression, so events for the same snapshot
		// object share an id.
		TZMissionStarted.AddParam ("combatID", _combatManager.MatchSnapshot.GetHashCode().ToString());
		FillResourceCostsForDDNA(ref TZMissionStarted, _baseMatch.GetCosts(_match.difficulty));

		FillOrbCostsForDDNA (ref TZMissionStarted, null);

		FillUserInfo(ref TZMissionStarted);
		CommonMissionParams(_match, _baseMatch, _combatManager, ref TZMissionStarted);
		new DDNADesignEvent(TZMissionStarted);
	}
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void CombatEnd(CombatManager _combatManager, MatchResult _result){

		// The saved combat counter is incremented before any reporting.
		AnalyticsData.numCombats++;

		bool useAuto = _combatManager.Stats.autoModeUsed;
		bool useSpeed = _combatManager.Stats.speedModeUsed;

		int skillUses= _combatManager.Stats.skillUsesCounter;

		string combatResults = (_result.IAmTheWinner() ? "WIN" : "LOSE");
		MatchDifficulties difficulty = _combatManager.MatchSnapshot.difficulty;
		float averageTeamsHpRemaining_Enemy=0;
		float averageTeamsHpRemaining_Player=0;
		int healingCosts = 0;
		int orbsConsuption = 0;
		// Orb consumption uses only the first cost entry's quantity. Null or empty costs count as
		// 0.
		if (_combatManager.MatchSnapshot.costs != null && _combatManager.MatchSnapshot.costs.Length > 0) {
			orbsConsuption = _combatManager.MatchSnapshot.costs[0].quantity;
		}

		int orbsReward = 0;
		int countingLoop = 0;
		int countingLoopPower = 0;
		// Only SOFT resource rewards count towards orbsReward.
		Dictionary<ResourceReward, RewardCollection> fixedRewards = _result.GetLoadedFixedRewards().GetRegisteredRewardIfExist<ResourceReward> ();
		if (fixedRewards != null) {
			foreach(KeyValuePair<ResourceReward, RewardCollection> _kvp in fixedRewards){
				if(_kvp.Key.resourceType == ResourceTypes.SOFT){
					orbsReward += _kvp.Value.quantity;
				}
			}
		}
		
		// For each fighter from GetFighters(true) that has data, the healing cost for its current
		// normalized health is looked up by meta level. Heroes use the hero table and all other
		// fighter types use the general table.
		AbstractFighter[] fightersThatKilled = _combatManager.GetFighters(true);
		for (int i = 0; i < fightersThatKilled.Length; i++) {
			AbstractFighter fighter = fightersThatKilled[i];
			FighterData data= fighter.HasData() ? fighter.Data : null;
			if(data != null){
				
				if(data.type == FighterTypes.HERO){
					healingCosts+= 
						healingTaskProperty.heroRequirements[data.GetMetaLevel()].GetTaskCost(data.normalizedHealth).quantity;
				}else {
					healingCosts+= 
						healingTaskProperty.requirements[data.GetMetaLevel()].GetTaskCost(data.normalizedHealth).quantity;
				}

				averageTeamsHpRemaining_Player+=data.normalizedHealth;
				countingLoopPower++;
			}
		}

		AbstractFighter[] fightersThatDied = _combatManager.GetFighters(false);
		for (int i = 0; i < fightersThatDied.Length; i++) {
			AbstractFighter fighter = fightersThatDied[i];
			FighterData data= fighter.HasData() ? fighter.Data : null;
			if(data != null){
				averageTeamsHpRemaining_Enemy+=data.normalizedHealth;
				countingLoop++;				
			}
		}

		averageTeamsHpRemaining_Player = averageTeamsHpRemaining_Player/countingLoopPower;
		averageTeamsHpRemaining_Enemy = averageTeamsHpRemaining_Enemy/countingLoop;
		// Example: 100 orbs rewarded, 20 spent on entry and 30 on healing gives a balance of 50. A
		// negative value means the combat cost more than it paid.
		float matchEconomyBalance = orbsReward - (orbsConsuption + healingCosts);


		GameEvent combat = new GameEvent("combat");
		combat.AddParam("difficultyCombat",difficulty);
		combat.AddParam("combatResults", combatResults);
		combat.AddParam("hasUsedSkills", skillUses > 0);
		combat.AddParam("combatID", _combatManager.MatchSnapshot.GetHashCode().ToString());
		combat.AddParam("matchEconomyBalance",matchEconomyBalance);
		string missionID = GetMissionIdFromMatchSnapshot(_combatManager.MatchSnapshot);
		combat.AddParam("missionID",missionID);
		combat.AddParam("usedAuto",useAuto);
		combat.AddParam("useSpeedIncrease",useSpeed);

		FillUserInfo(ref combat);
		new DDNADesignEvent(combat);

		// The result chooses the event name. Mission identification mirrors CombatStarted, except
		// that missionSource is always the raw type here.
		GameEvent missionStatus = new GameEvent(_result.IAmTheWinner() ?  "missionCompleted" : "missionFailed");

		if (_combatManager.MatchSnapshot.IsPartOfLiveEvent()) {
			missionStatus.AddParam ("missionID", _combatManager.MatchSnapshot.liveEventId);
			missionStatus.AddParam ("missionSource", _combatManager.MatchSnapshot.type);
			missionStatus.AddParam ("missionNum", _combatManager.MatchSnapshot.stageIndex);
		} else {
			missionStatus.AddParam ("missionID", GetMissionIdFromMatchSnapshot(_combatManager.MatchSnapshot));
			missionStatus.AddParam ("missionSource", _combatManager.MatchSnapshot.type);
			CampaignMatch campaignMatch = _combatManager.BaseMatch as CampaignMatch;
			if (campaignMatch != null) {
				missionStatus.AddParam ("missionNum", campaignMatch.PathIndex+campaignMatch.MissionIndex);
			}
		}
		missionStatus.AddParam("difficultyCombat",difficulty);
		missionStatus.AddParam("combatID", _combatManager.MatchSnapshot.GetHashCode().ToString());
		missionStatus.AddParam("duration", _combatManager.GetCombatLengthInSeconds());
		missionStatus.AddParam("hasUsedSkills", (skillUses > 0));
		missionStatus.AddParam("healthRemainingEnemy",GetFighterHealthAverage(false));
		missionStatus.AddParam("healthRemainingPlayer",GetFighterHealthAverage(true));
		missionStatus.AddParam("isTutorial", false);
		missionStatus.AddParam("matchEconomyBalance", matchEconomyBalance);
		missionStatus.AddParam("missionName", _combatManager.MatchSnapshot.missionNameKey);

		missionStatus.AddParam("powerEnemy",GetFighterPowerAverage(false));
		missionStatus.AddParam("powerPlayer",GetFighterPowerAverage(true));
		missionStatus.AddParam("trainingPlayer",GetFighterTrainingAvergae(true));		
		missionStatus.AddParam("usedAuto",useAuto);
		FillUserInfo(ref missionStatus);
		missionStatus.AddParam("useSpeedIncrease",useSpeed);
		CommonMissionParams(_result.matchSnapshot, _combatManager.BaseMatch, _combatManager, ref missionStatus);
		// Winners get their loaded fixed rewards attached. Losers get terminationReason instead,
		// either Surrender or Lose.
		if (_result.IAmTheWinner()) {
			FillRewards(ref missionStatus, "Combat Reward", new RewardsRegistry(), _result.GetLoadedFixedRewards());
		} else {
			string terminationReason = _result.surrender ? 
				"Surrender" : "Lose";
			missionStatus.AddParam ("terminationReason",terminationReason);
		}

		new DDNADesignEvent(missionStatus);
		
		// A win in mission "3" or "4" fires its AppsFlyer level event only while gameData reports
		// that combat as not disputed, and then calls the matching Consume method. Mission "15"
		// logs the Facebook level event with value 15 whatever the result, and only inside this
		// AppsFlyer check.
		if (logToAppsFlyers) {
			if (missionID == "3") {
				if (_result.IAmTheWinner() && !GameFSM.gameData.Is4thCombatDisputed ()) {
					GameFSM.gameData.Consume4thCombat();
					TrackAppsFlyerEvent(APPSFLYER_FINISH_LEVEL_4);
				}
			}
			else if (missionID == "4"){
				if (_result.IAmTheWinner() && !GameFSM.gameData.Is5thCombatDisputed ()) {
					GameFSM.gameData.Consume5thCombat();
					TrackAppsFlyerEvent(APPSFLYER_FINISH_LEVEL_5);
				}
			}
			else if (missionID == "15") {
				if (logToFacebook) {
					if (FB.IsInitialized){
						float valueToSum = 15f;
						FB.LogAppEvent("fb_mobile_level_achieved", valueToSum, null);
					}
				}

			}
		}
	}
		
}
