using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class ClanWarsManager : MonoBehaviour 
{
	#region Events
	public delegate void StateChangeHandler(ClanWarState _oldState, ClanWarState _newState);
	public static event StateChangeHandler OnStateChange;
	
	public delegate void CapturePointChangeHandler(ClanWarsCapturePoint _capturePoint);
	public static event CapturePointChangeHandler OnCapturePointChanged;
	
	public delegate void OrderReceive(int _index);
	public event OrderReceive OnOrderReceive;
	#endregion

	#region Singleton field
	public static ClanWarsManager Instance { get; private set; }
	#endregion

	#region State and graph management
	public ClanWarState ClanWarState { get; private set; }
	public ClanWarsGraph ClanWarGraph
	{
		get
		{
			return m_graph;
		}
		private set
		{
			m_graph = value;
		}
	}
	#endregion

	#region Teams
	/// <summary>
	/// Team with lower teamId.
	/// </summary>
	public ClanWarDetails.WarTeamData Team1 { get; private set; }

	/// <summary>
	/// Team with higher teamId.
	/// </summary>
	public ClanWarDetails.WarTeamData Team2 { get; private set; }

	/// <summary>
	/// Current user Team.
	/// </summary>
	public ClanWarDetails.WarTeamData MyTeam { get; private set; }

	/// <summary>
	/// Current user enemy team.
	/// </summary>
	public ClanWarDetails.WarTeamData EnemyTeam { get; private set; }

	/// <summary>
	/// Current user team score.
	/// </summary>
	public int MyTeamScore { get; private set; }

	/// <summary>
	/// Current user enemy team score.
	/// </summary>
	public int EnemyTeamScore { get; private set; }

	/// <summary>
	/// Current user team capture points count.
	/// </summary>
	public int MyTeamCapturePoints { get; private set; }

	/// <summary>
	/// Current user enemy team capture points count.
	/// </summary>
	public int EnemyTeamCapturePoints { get; private set; }

	public bool IsSpectator
	{
		get
		{
			return clanWarsData == null || clanWarsData.serverDetails == null || 
				   !clanWarsData.serverDetails.isParticipant;
		}
	}
	#endregion

	#region Events
	private ClanWarEnemyMatchmaking clanWarMatchmaking;
	#endregion

	#region Init and Destroy
	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}

		onlineManager = GFFOnlineManager.Instance;
		GameFSM.OnOnlineInitialized += GameFSM_OnOnlineInitialized;
		GFFOnlineManager.OnInternetConnectionLost += InternetConnectionLost;
		onlineManager.AddArenaStateChangeCallback(ArenaStateChangeCallback);
		onlineManager.AddClanWarOrderCallback(OrderToACapturePoint);
		onlineManager.AddClanChatCallback(ClanChatMessage);

		if (GameFSM.Instance.IsInitializationDone)
		{
			Initialize();
		}

		clanWarMatchmaking = GetComponent<ClanWarEnemyMatchmaking>();
	}

	void OnEnable()
	{
		GFFOnlineManager.Instance.AddOnlineMessageCallback(OnOnlineMessageReceive);
	}


	void OnDisable()
	{
		if(GFFOnlineManager.Instance != null)
		{
			GFFOnlineManager.Instance.RemoveOnlineMessageCallback(OnOnlineMessageReceive);
		}
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}

		GameFSM.OnOnlineInitialized -= GameFSM_OnOnlineInitialized;
		GFFOnlineManager.OnInternetConnectionLost -= InternetConnectionLost;
		onlineManager.RemoveArenaStateChangeCallback(ArenaStateChangeCallback);
		onlineManager.RemoveClanWarOrderCallback(OrderToACapturePoint);
		onlineManager.RemoveClanChatCallback(ClanChatMessage);
	}
	#endregion

	#region Update and Behaviour
	void Update()
	{
		if (ClanWarState == ClanWarState.InPreview)
		{
			if (TimePreviewLeftInSeconds() < 0)
			{
				ChangeClanWarsState(ClanWarState.InWar);
			}
		}
		else if (ClanWarState == ClanWarState.InWar)
		{
			if (timeLeft <= 0)
			{
				ChangeClanWarsState(ClanWarState.CalculateWarResults);
			}
			else if(timeToUpdateScore > 1.0f)
			{
				timeToUpdateScore = 0f;
				UpdateClanWarScore(clanWarsData);
			}
		}

		if (ClanWarState == ClanWarState.InWar || ClanWarState == ClanWarState.InPreview)
		{
			float deltaTime = Time.deltaTime;
			timeToUpdateScore += deltaTime;
			timeLeft -= deltaTime;
		}

		if (ClanWarState == ClanWarState.InWar)
		{
			Scene currentScene = SceneManager.GetActiveScene();
			if (currentScene.name == "ClanWarsMap")
			{
				if (heartBeatCounter >= 300)
				{
					heartBeatCounter = 0f;
					string teamID = clanWarsData.GetClanWarOwnerTeamId();
					if (!string.IsNullOrEmpty(teamID))
					{
						Log("Heartbeat");
						GFFOnlineManager.Instance.ClanWarsHeartbeat(teamID);
					}
				}
				heartBeatCounter += Time.deltaTime;
			}
		}
	}

	void OnApplicationPause(bool _toBackground)
	{
		if(_toBackground)
		{
			PauseClanWars();
		}
	}
	#endregion

	#region Initialization
	public void Initialize()
	{
		if (!isInitializing)
		{
			if (GameSparksSettings.DebugBuild)
			{
				clanWarDurationInHours = clanWarDurationInHoursDeveloper;
				clanWarPreviewDurationInHours = clanWarPreviewDurationInHoursDeveloper;
			}

			StartCoroutine(InitializationCoroutine());
		}
	}

	private IEnumerator InitializationCoroutine()
	{
		isInitializing = true;

		while (!GFFOnlineManager.Instance.IsReady())
		{
			yield return null;
		}

		while (Clan.RequestRunning)
		{
			yield return null;
		}

		clanWarsData = GameFSM.gameData.clanWarsData;
		bool finishClanWarCheckEnded = false;
		CheckIfWarHasToBeFinished(() => {
			finishClanWarCheckEnded = true;
		});

		while (!finishClanWarCheckEnded)
		{
			yield return null;
		}

		if (Clan.Current != null)
		{
			Log("ClanWars Initialization starts...{0}", Clan.Current.clanWarState);
			if (Clan.Current.clanWarState == ClanWarState.InWar || Clan.Current.clanWarState == ClanWarState.InPreview)
			{
				GetClanWarsDetails();
			}
			else if (Clan.Current.clanWarState == ClanWarState.Searching)
			{
				ChangeClanWarsState(ClanWarState.Searching);
			}
		}

		initialized = true;
		isInitializing = false;
	}
	#endregion

	#region Tick
	/// <summary>
	/// In this method we check the clan wars data status and, if the clan wars has to be finished, we call for the clan wars finishing.
	/// </summary>
	private void CheckIfWarHasToBeFinished(Action _hasToFinishClanWarCallback)
	{
		var _callbackCalled = false;

		if (clanWarsData != null && clanWarsData.serverDetails != null && clanWarsData.serverDetails.extraData != null && Clan.HasClan)
		{
			ClanWarState oldState = ClanWarState.None;
			oldState = clanWarsData.clanWarState;

			bool finishClanWar = false;
			if (clanWarsData.serverDetails.extraData.endDate <= TimeManager.Instance.GetServerTime())
			{
				finishClanWar = Clan.Current.clanWarState != ClanWarState.InWar && Clan.Current.clanWarState != ClanWarState.CalculateWarResults;
			}
			bool isLocalWar = Clan.Current.clanWarState == ClanWarState.None && (oldState == ClanWarState.InWar || oldState == ClanWarState.CalculateWarResults);

			if (finishClanWar || isLocalWar)
			{
				if (oldState == ClanWarState.InWar || oldState == ClanWarState.CalculateWarResults)
				{
					TryToFinishClanWar(true, () => {
						_callbackCalled = true;
						if (_hasToFinishClanWarCallback != null)
						{
							_hasToFinishClanWarCallback.Invoke();
						}
					});
				}
				else
				{
					if (oldState == ClanWarState.InPreview)
					{
						CreateNewClanWarsData();
					}
					else if (oldState == ClanWarState.Searching)
					{
						CreateNewClanWarsData();
					}
				}
			}
		}

		if (!_callbackCalled && (_hasToFinishClanWarCallback != null))
		{
			_hasToFinishClanWarCallback.Invoke();
		}
	}

	/// <summary>
	/// Gets the Clan wars details through the server
	/// </summary>
	/// <returns> <c>true</c> the request has started </returns>
	/// <returns> <c>false</c> if the request could not have started </returns>
	public bool GetClanWarsDetails()
	{
		bool createdClanWarData = false;

		if (IsFinishingAClanWars())
		{
			return false;
		}
		else if(IsRequestingDetails())
		{
			return false;
		}

		if (clanWarsData == null)
		{
			CreateNewClanWarsData();
			createdClanWarData = true;
		}

		isRequestingClanWarDetails = true;
		StartCoroutine(RequestClanWarDetailsCoroutine(_forceGetFullDetailsFromServer: createdClanWarData));
		
		return true;
	}

	/// <summary>
	/// Requests the server the details of current Clan wars
	/// </summary>
	/// <param name="_forceGetFullDetailsFromServer">If set to <c>true</c> then a full request will be sent</param>
	public IEnumerator RequestClanWarDetailsCoroutine(bool _forceGetFullDetailsFromServer)
	{
		float nextTimeout = GetNextTimeout();
		bool waiting = false;

		if (clanWarsData != null)
		{
			if (heartBeatCounter >= 10)
			{
				string sender = clanWarsData.GetClanWarOwnerTeamId();
				if (!string.IsNullOrEmpty(sender))
				{
					waiting = true;
					heartBeatCounter = 0f;
					GFFOnlineManager.Instance.ClanWarsHeartbeat(sender, (success) => {
						waiting = false;
						Log("Heartbeat - Success: {0}", success);
					});
				}
			}
		}
		
		while (waiting && !HasTimedOut(nextTimeout))
		{
			yield return null;
		}

		long lastSeenEventId = -1;
		if (_forceGetFullDetailsFromServer)
		{
			lastSeenEventId = 0;
		}
		else
		{
			lastSeenEventId = clanWarsData.GetLastEventSeen();
		}
		
		Log("InWarInitializationCoroutine: LastSeen: {0} Try to get Clan War details..", lastSeenEventId.ToString());
		bool clanWarsGetDetailEnded = false;
		bool clanWarsGetDetailSucceded = false;
		bool clanWarIsDifferent = false;
		bool clanWarIsEnding = false;

		System.Action<ClanWarDetails, bool, bool> getDetailCallback = (_clanWarsDetail, _success , _errorBecauseIsEnding) => {
			if (_errorBecauseIsEnding)
			{
				clanWarsGetDetailEnded = true;
				clanWarIsEnding = true;
				if (_success && _clanWarsDetail != null && clanWarsData != null)
				{
					if (clanWarsData.IsTheSameClanWars(_clanWarsDetail))
					{
						clanWarsData.SetClanWarsDetails(_clanWarsDetail);
					}
					SetupTeams(clanWarsData);
				}
			}
			else if (!_success)
			{
				Log("ClanWarsGetDetails Request - Success: {0}", _success);
				clanWarsGetDetailEnded = true;
			}
			else if (_clanWarsDetail == null)
			{
				clanWarsGetDetailEnded = true;
			}
			else
			{
				Log("ClanWarsGetDetails Request - Success: {0} Detailed: {1}", _success, _clanWarsDetail.isDetailed);
				if (clanWarsData.IsTheSameClanWars(_clanWarsDetail))
				{
					clanWarsGetDetailEnded = true;

					clanWarsData.SetClanWarsDetails(_clanWarsDetail);
					int clanWarsCompatVersion = GameFSM.Instance.clanWarsCompatVersion;
					bool isCompatible = clanWarsData.IsCompatible(clanWarsCompatVersion);

					bool hasExpired = clanWarsData.HasExpired(TimeManager.Instance.GetServerTime(), clanWarDurationInHours);
					if (isCompatible && !hasExpired)
					{
						timeLeft = (float)clanWarsData.serverDetails.timeLeft.TotalSeconds;
						clanWarsGetDetailSucceded = true;
					}
					else
					{
						clanWarsGetDetailSucceded = false;
						CancelClanWars();
					}
				}
				else
				{
					clanWarsGetDetailEnded = false;
					clanWarsGetDetailSucceded = false;
					clanWarIsDifferent = true;
					if (clanWarsData.clanWarState == ClanWarState.InWar || clanWarsData.clanWarState == ClanWarState.CalculateWarResults)
					{
						if (Clan.Current != null)
						{
							CreateLastClanWarsDataForNonActiveWar((obj) => {
								clanWarsGetDetailEnded = true;
							});
						}
					}
					else
					{
						clanWarsGetDetailEnded = true;
						CancelClanWars();
					}
				}
			}
		};

		if (Clan.HasClan)
		{
			GFFOnlineManager.Instance.ClanWarsGetDetails(Clan.Current.teamId, lastSeenEventId, getDetailCallback);
		}
		else
		{
			yield break;
		}

		while (!clanWarsGetDetailEnded)
		{
			yield return null;
		}

		if (clanWarsGetDetailSucceded)
		{
			if (!clanWarGraphConfigured)
			{
				clanWarGraphConfigured = true;
				InitializeGraphAndTeams(clanWarsData);
			}
			else
			{
				UpdateGraph(clanWarsData);
			}
			if (CheckIfWarIsStarted())
			{
				ChangeClanWarsState(ClanWarState.InWar);
			}
			else
			{
				ChangeClanWarsState(ClanWarState.InPreview);
			}
			isRequestingClanWarDetails = false;
		}
		else
		{
			if (clanWarIsDifferent)
			{
				StartCoroutine(RequestClanWarDetailsCoroutine(true));
			}
			else if (clanWarIsEnding)
			{
				ChangeClanWarsState(ClanWarState.CalculateWarResults);
				if (clanWarsData != null)
				{
					string teamID = clanWarsData.GetClanWarOwnerTeamId();
					GFFOnlineManager.Instance.ClanWarsEndClanWar(teamID);
				}
			}
			isRequestingClanWarDetails = false;
		}
	}

	private void InitializeGraphAndTeams(ClanWarsData _clanWarsData)
	{
		SetupTeams(_clanWarsData);

		ClanWarGraph = SearchGraph("DEFAULT_GRAPH");

		ClanWarGraph.Initialize(_clanWarsData, Team1, MyTeam);

		UpdateClanWarScore(_clanWarsData);
	}

	private void UpdateGraph(ClanWarsData _clanWarsData)
	{
		for (int i = 0; i < ClanWarGraph.clanWarsCapturePoints.Length; i++)
		{
			ClanWarDetails.WarArenaData arenaData = _clanWarsData.GetArenaData(i);
			int newScore = arenaData.score;
			UpdateCapturePointScore(i, newScore, arenaData.lastStateChange);
		}

		UpdateClanWarScore(_clanWarsData);
	}

	private ClanWarsCapturePoint UpdateCapturePointScore(int _index, int _score, DateTime _conqueredDate)
	{
		ClanWarsCapturePoint capturePoint = ClanWarGraph.GetCapturePoint(_index);

		ClanWarDetails.WarArenaData arenaData = clanWarsData.GetArenaData(_index);
		if (arenaData != null)
		{
			arenaData.score = _score;
			arenaData.lastEventSeen = 0;
		}

		capturePoint.UpdateScore(_score);
		capturePoint.UpdateConquerDate(_conqueredDate);

		return capturePoint;
	}

	private void UpdateCapturePointHeat(int _index, float _heat1, float _heat2)
	{
		if (clanWarsData != null)
		{
			ClanWarDetails.WarArenaData arenaData = clanWarsData.GetArenaData(_index);
			if (arenaData != null)
			{
				arenaData.heat1 = _heat1;
				arenaData.heat2 = _heat2;
			}
		}
	}

	private void SetupTeams(ClanWarsData _clanWarsData)
	{
		Log("[ClanWarsManager] Setup Teams");
		Team1 = _clanWarsData.GetTeamData(true);
		Team2 = _clanWarsData.GetTeamData(false);
		Log("Team 1: {0}", Team1);
		Log("Team 2: {0}", Team2);

		if (Team1.teamId == Clan.Current.teamId)
		{
			MyTeam = Team1;
			EnemyTeam = Team2;
		}
		else
		{
			MyTeam = Team2;
			EnemyTeam = Team1;
		}

		MyTeamScore = MyTeam.warPoints;
		EnemyTeamScore = EnemyTeam.warPoints;
	}

	/// <summary>
	/// This method has to be called everytime a new xp or fame handling/point searching has been done as a generic way to recaulculate team points
	/// </summary>
	private void UpdateClanWarScore(ClanWarsData _clanWarsData)
	{
		float myTeamPoints = 0f;
		float enemyTeamPoints = 0f;

		DateTime now = TimeManager.Instance.GetServerTime();
		MyTeamCapturePoints = 0;
		EnemyTeamCapturePoints = 0;

		for (int i = 0; i < ClanWarGraph.clanWarsCapturePoints.Length; i++)
		{
			ClanWarsCapturePoint cp = ClanWarGraph.clanWarsCapturePoints[i];
			float score = cp.GetScore(capturePointsScoreSampleTime, now);

			if (cp.Owner == CapturePointOwner.MYTEAM)
			{
				myTeamPoints += score;
				MyTeamCapturePoints++;
			}
			else if (cp.Owner == CapturePointOwner.ENEMY)
			{
				enemyTeamPoints += score;
				EnemyTeamCapturePoints++;
			}
		}

		float myTeamNewScore = _clanWarsData.GetScore(_myTeam: true) + myTeamPoints;  
		float enemyTeamNewScore = _clanWarsData.GetScore(_myTeam: false) + enemyTeamPoints;

		MyTeamScore = (int)myTeamNewScore;
		EnemyTeamScore = (int)enemyTeamNewScore;
	}

	public int GetScoresPerSampleTime(bool _myTeam)
	{
		int myTeamScore = 0;
		int enemyTeamScore = 0;
		
		if (ClanWarGraph != null && ClanWarGraph.clanWarsCapturePoints != null)
		{
			for (int i = 0; i < ClanWarGraph.clanWarsCapturePoints.Length; i++)
			{
				ClanWarsCapturePoint cp = ClanWarGraph.clanWarsCapturePoints[i];
				int cpMultiplier = 0;
				if (cp.Owner == CapturePointOwner.MYTEAM)
				{
					cpMultiplier = (int)cp.MyTeamOptions.multiplier;
					myTeamScore += cpMultiplier;
				}
				else if(cp.Owner == CapturePointOwner.ENEMY)
				{
					cpMultiplier = (int)cp.EnemyTeamOptions.multiplier;
					enemyTeamScore += cpMultiplier;
				}
			}
		}
		
		return _myTeam ? myTeamScore : enemyTeamScore;
	}

	/// <summary>
	/// Checks if the time on preview is over
	/// </summary>
	/// <returns><c>true</c>, if if war is started, <c>false</c> otherwise.</returns>
	public bool CheckIfWarIsStarted()
	{
		float _startWarInSeconds = (clanWarDurationInHours - clanWarPreviewDurationInHours) * 3600f;
		return TimeLeftInSeconds() <= _startWarInSeconds;
	}

	private void GameFSM_OnOnlineInitialized()
	{
		Initialize();
	}

	private void ArenaStateChangeCallback(int _arenaIndex, int _score, float _heat1, float _heat2)
	{
		CapturePointOwner _previousOwner = ClanWarGraph.GetCapturePoint(_arenaIndex).Owner;
		Log("Arena State Change Message Received: {0} New Score: {1}", _arenaIndex, _score);
		ClanWarsCapturePoint _updatedArena = UpdateCapturePointScore(_arenaIndex, _score, TimeManager.Instance.GetServerTime());
		UpdateCapturePointHeat(_arenaIndex, _heat1, _heat2);

		if (_updatedArena.Owner == CapturePointOwner.NONE)
		{
			if (_previousOwner == CapturePointOwner.MYTEAM)
			{
				MyTeamCapturePoints--;
			}
			else if (_previousOwner == CapturePointOwner.ENEMY)
			{
				EnemyTeamCapturePoints--;
			}
		}
		else
		{
			if (_updatedArena.Owner == CapturePointOwner.MYTEAM)
			{
				MyTeamCapturePoints++;
				if (_previousOwner == CapturePointOwner.ENEMY)
				{
					EnemyTeamCapturePoints--;
				}
			}
			else if(_updatedArena.Owner == CapturePointOwner.ENEMY)
			{
				EnemyTeamCapturePoints++;
				if (_previousOwner == CapturePointOwner.MYTEAM)
				{
					MyTeamCapturePoints--;
				}
			}
		}

		UpdateClanWarScore(clanWarsData);

		if (OnCapturePointChanged != null)
		{
			OnCapturePointChanged(_updatedArena);
		}
	}

	private void ClanChatMessage(ClanMessage _clanMessage)
	{
		if (_clanMessage.Type != ClanMessage.MessageType.System)
		{
			return;
		}

		if (IsRequestingDetails() || IsStartingAClanWars() || IsFinishingAClanWars() || IsInitializing())
		{
			Log("[ClanWarsManager] Ignoring message of type: {0} IsRequestingDetails:{1} IsStartingAClanWars:{2} IsFinishingAClanWars:{3} IsInitializing:{4}",
				_clanMessage.SubType,
				IsRequestingDetails(),
				IsStartingAClanWars(),
				IsFinishingAClanWars(),
				IsInitializing());
			return;
		}
		else if(_clanMessage.SubType == ClanMessage.MessageSubType.ClanWarStarted)
		{
			Log("ChatMessageReceived: {0}", _clanMessage.SubType);
			bool isNotInWar = ClanWarState != ClanWarState.InWar && ClanWarState != ClanWarState.InPreview;
			if (initialized && isNotInWar)
			{
				GetClanWarsDetails();
			}
			else
			{
				Log("ChatMessageReceived: Ignoring ClanWarStartedMessage isNotInWar: {0} ClanWarState: {1} initialized {2}", isNotInWar, ClanWarState, initialized);
			}
		}
		else if(_clanMessage.SubType == ClanMessage.MessageSubType.ClanWarFinished)
		{
			Log("ChatMessageReceived: {0}", _clanMessage.SubType);
			TryToFinishClanWar (_forceFinish: false, _finishClanWarsCallback: null);
		}
		else if(_clanMessage.SubType == ClanMessage.MessageSubType.ClanWarSearching)
		{
			Log("ChatMessageReceived: {0}", _clanMessage.SubType);
			ChangeClanWarsState(ClanWarState.Searching);
		}
		else if(_clanMessage.SubType == ClanMessage.MessageSubType.ClanWarCancelled)
		{
			Log("ChatMessageReceived: {0}", _clanMessage.SubType);
			ChangeClanWarsState(ClanWarState.None);
		}
		else
		{
			Log("ChatMessageReceived: Clan wars not listening messages of type {0}", _clanMessage.SubType);
		}
	}

	private void OrderToACapturePoint(ClanWarDetails.WarOrder _order)
	{
		bool found = false;
		for (int i = 0; i < MyTeam.orders.Count; i++)
		{
			if (MyTeam.orders[i].playerId == _order.playerId)
			{
				ClanWarDetails.WarOrder oldOrder = MyTeam.orders[i];
				MyTeam.orders[i] = _order;
				ClanWarGraph.clanWarsCapturePoints[oldOrder.targetIndex].ForceRefresh();
				found = true;
				break;
			}
		}

		if (!found)
		{
			MyTeam.orders.Add(_order);
		}

		if (OnOrderReceive != null)
		{
			OnOrderReceive(_order.targetIndex);
		}
	}

	private void InternetConnectionLost()
	{
		if (ClanWarState == ClanWarState.InWar)
		{
			PauseClanWars();
		}
	}

	private void OnOnlineMessageReceive(OnlineMessage _message)
	{
		if (_message.messageType == OnlineMessageType.TYPE_CLAN_ACTION)
		{
			try
			{
				OnlineMessageClanAction action = GFFSerializator<OnlineMessageClanAction>.Deserialize(_message.body, Newtonsoft.Json.TypeNameHandling.None);
				switch(action.actionType)
				{
				case OnlineMessageClanAction.ActionType.CLEAR_CLAN_WAR_DATA_DUE_MEMBER_LEAVE:
				{
					ResetAndCleanClanWar();
					break;
				}
				}
			}
			catch
			{
			}
		}
	}
	#endregion

	#region Clan methods
	public ClanTier GetCurrentClanTier()
	{
		ClanTier clanTier = ClanTier.CANT_PLAY;
		if (Clan.HasClan)
		{
			int membersCount = Clan.Current.members.Count;
			if (membersCount >= TIER_3_MEMBERS[0] && membersCount <= TIER_3_MEMBERS[1])
			{
				clanTier = ClanTier.TIER3;
			}
			else if (membersCount >= TIER_2_MEMBERS[0] && membersCount <= TIER_2_MEMBERS[1])
			{
				clanTier = ClanTier.TIER2;
			}
			else if (membersCount >= TIER_1_MEMBERS[0] && membersCount <= TIER_1_MEMBERS[1])
			{
				clanTier = ClanTier.TIER1;
			}
			else
			{
				clanTier = ClanTier.TIER1;
			}
		}
		return clanTier;
	}
	#endregion

	#region Generic Methods
	/// <summary>
	/// Serches a specific graph especified by its ID.
	/// </summary>
	private ClanWarsGraph SearchGraph(string _graphId)
	{
		ClanWarsGraph _result = null;

		for (int i = 0; i < availableGraphs.Length; i++)
		{
			if (availableGraphs[i].graphId == _graphId)
			{
				_result = availableGraphs[i];
				break;
			}
		}

		return _result;
	}
	
	public bool IsRequestingDetails()
	{
		return isRequestingClanWarDetails;
	}
	
	private bool IsStartingAClanWars()
	{
		return isStartingAClanWars;
	}
	
	private bool IsFinishingAClanWars()
	{
		return isFinishingClanWars;
	}

	private bool IsInitializing()
	{
		return isInitializing;
	}

	private void Log(string _msg, params object[] _params)
	{
		if (showLogs)
		{
		#if UNITY_EDITOR
		#pragma warning disable 162
			Debug.Log(string.Format("[ClanWarsManager] {0}", String.Format(_msg, _params)));
		#pragma warning restore 162
		#endif
		}
	}
	#endregion

	#region Multiplayer Event Related Methods
	public ClanWarMultiplayerEvent LoadClanWarsMultiplayerEvent()
	{
		ClanWarMultiplayerEvent clanWarEvent = MultiplayerEvent.LoadEvent<ClanWarMultiplayerEvent>("ClanWarMultiplayerEvent");
		return clanWarEvent;
	}	
	#endregion

	#region Timeout
	private void ForceHeartbeat()
	{
		heartBeatCounter = 300f;
	}
	
	private float GetNextTimeout()
	{
		return Time.unscaledTime + 10f;
	}

	private bool HasTimedOut(float timeout)
	{
		return Time.unscaledTime > timeout;
	}
	#endregion
}
