/*
 * Schedules Android local notifications when the app is paused and cancels them again on start or
 * resume. On pause it walks the active tasks, the local and server-cached multiplayer events and
 * the tournament season end, and schedules one notification per item that has a message. Each
 * returned notification id is stored in the save game's androidNotificationsId list, so
 * ClearNotifications can cancel them in a later session too. Turning notifications on through
 * ToggleNotifications also fetches the Firebase token and passes it to the online manager. The
 * singleton is set in Awake, cleared in OnDestroy and otherwise looked up on the GameFSM object.
 */
using System.Collections;
using System.Collections.Generic;

using Prime31;

using Reborn.TaskManaging;

using UnityEngine;

using Random = UnityEngine.Random;


public class LocalNotificationsManager : MonoBehaviour
{
	private static LocalNotificationsManager instance;

	private string tokenInStringFormat;

	private bool notificationsEnabled;

	private int androidNotificationsCount;

	public static LocalNotificationsManager Instance
	{
		get
		{
			// Falls back to the component on GameFSM's object when Awake has not run yet or
			// OnDestroy has cleared the field.
			if (instance == null)
			{
				instance = GameFSM.Instance.GetComponent<LocalNotificationsManager>();
			}
			return instance;
		}
		private set
		{
			instance = value;
		}
	}

	private void OnDestroy()
	{
		Instance = null;
	}

	/// <summary>
	/// Reads the save flag directly, whereas the notificationsEnabled field is cached in Start and
	/// changed only by ToggleNotifications.
	/// </summary>
	public bool AreNotificationsEnabled()
	{
		return GameFSM.userSaveGame.localNotifications;
	}

	public string TokenInStringFormat
	{
		get
		{
			return tokenInStringFormat;
		}
		private set
		{
			tokenInStringFormat = value;
		}
	}

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		// The save may not be loaded yet, and notificationsEnabled then stays false until
		// ToggleNotifications sets it.
		if (GameFSM.userSaveGame != null)
		{
			notificationsEnabled = GameFSM.userSaveGame.localNotifications;
		}
		// Cancels whatever an earlier pause scheduled, since those ids persist in the save.
		ClearNotifications();
	}

	public void ToggleNotifications(bool _toggle)
	{
		notificationsEnabled = _toggle;
		GameFSM.userSaveGame.localNotifications = _toggle;
		if (_toggle)
		{
			// Only switching on requests the token. Switching off neither cancels scheduled
			// notifications nor calls the online manager.
			InitializeForPushNotifications(OnPushTokenReceived);
		}
	}

	public void InitializeForPushNotifications(System.Action<string> _onComplete)
	{
		StartCoroutine(InitializeForPushNotificationsCoroutine(_onComplete));
	}

	/// <summary>
	/// Passes the current Firebase push notification token to the given action.
	/// </summary>
	/// <param name="_onComplete">Action that receives the token.</param>
	/// <returns>IEnumerator. Yields null once after the action has been invoked.</returns>
	public IEnumerator InitializeForPushNotificationsCoroutine(System.Action<string> _onComplete)
	{
		// The callback runs synchronously when the coroutine starts, before its single yield.
		_onComplete(FireBaseMessage.GetToken);
		yield return null;
	}

	private void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			// Resuming cancels everything scheduled on pause, so these notifications can only fire
			// while the app is in the background.
			ClearNotifications();
			return;
		}
		if (TaskManager<TaskTypes>.Instance == null || !notificationsEnabled)
		{
			return;
		}
		int notificationIndex = 0;
		foreach (Task<TaskTypes> current in TaskManager<TaskTypes>.Instance.GetAllActiveTasks().Values)
		{
			// Tasks in this status get no notification and don't advance the index.
			if (current.status == Status.WAITING_MANUAL_COMPLETE)
			{
				continue;
			}
			// The index advances only when the task produced a message and was scheduled.
			if (CreateLocalNotificationFromTask(current, notificationIndex))
			{
				notificationIndex++;
			}
		}
		foreach (MultiplayerEvent multiplayerEvent in MultiplayerEventsController.Instance.GetAllLocalEvents())
		{
			CreateLocalNotificationFromMultiplayerEvent(multiplayerEvent, notificationIndex);
			// Advances for every event, even when the called method returns early without
			// scheduling.
			notificationIndex++;
		}
		MultiplayerEvent[] cachedEventsFromServer = MultiplayerEventsController.Instance.GetCachedEventsFromServer();
		if (cachedEventsFromServer != null && cachedEventsFromServer.Length > 0)
		{
			foreach (MultiplayerEvent cachedEvent in cachedEventsFromServer)
			{
				CreateLocalNotificationFromMultiplayerEvent(cachedEvent, notificationIndex);
				notificationIndex++;
			}
		}
		if (MultiplayerManager.Instance != null)
		{
			System.DateTime seasonEndDate = MultiplayerManager.Instance.SeasonEndDate;
			// Only a season end still in the future gets a tournament notification.
			if (seasonEndDate > System.DateTime.UtcNow)
			{
				CreateLocalNotifcationForMultiplayerTournament(seasonEndDate);
			}
		}
	}

	private bool CreateLocalNotificationFromTask(Task<TaskTypes> _task, int _index)
	{
		bool result = false;
		string bodyForNotification = GetBodyForNotification(_task);
		if (!string.IsNullOrEmpty(bodyForNotification))
		{
			// Delay in whole seconds until the task ends; a task ending 90.7 s from now gives 90,
			// as the cast truncates.
			System.TimeSpan timeSpan = _task.GetLocalEndDate() - TimeManager.Instance.GetUTCNow();
			AndroidNotificationConfiguration androidNotificationConfiguration = new AndroidNotificationConfiguration((long)timeSpan.TotalSeconds, bodyForNotification, bodyForNotification, bodyForNotification);
			androidNotificationConfiguration.sound = true;
			androidNotificationConfiguration.vibrate = true;
			result = true;
			// Pre-increment, so the first notification after a clear gets 1.
			androidNotificationsCount++;
			androidNotificationConfiguration.cancelsNotificationId = androidNotificationsCount;
			int notificationId = EtceteraAndroid.scheduleNotification(androidNotificationConfiguration);
			// Kept in the save so ClearNotifications can cancel it on the next start or resume.
			GameFSM.userSaveGame.androidNotificationsId.Add(notificationId);
		}
		return result;
	}

	private string GetBodyForNotification(Task<TaskTypes> _task)
	{
		// Stays null for other task types or an unexpected target, which makes
		// CreateLocalNotificationFromTask schedule nothing.
		string result = null;
		CityFighter cityFighter;
		switch (_task.type)
		{
		case TaskTypes.HEALING:
			cityFighter = (_task.GetTarget() as CityFighter);
			if (cityFighter != null)
			{
				result = RebornLocalization.Get("FIGHTER_HEALING_NOTIFICATION", cityFighter.GetGladiatorName());
			}
			break;
		case TaskTypes.LEVELING_UP:
		{
			cityFighter = (_task.GetTarget() as CityFighter);
			if (cityFighter == null)
			{
				break;
			}
			int metaLevel = cityFighter.Data.GetMetaLevel();
			// Names the level being reached: meta level 4 produces the text for 5.
			string readableRankAndMetaLevel = FighterManager.Instance.GetReadableRankAndMetaLevel(metaLevel + 1);
			result = RebornLocalization.Get("FIGHTER_LEVELINGUP_NOTIFICATION", cityFighter.GetGladiatorName(), readableRankAndMetaLevel);
			break;
		}
		case TaskTypes.TRAINING:
			cityFighter = (_task.GetTarget() as CityFighter);
			if (cityFighter != null)
			{
				result = RebornLocalization.Get("FIGHTER_TRAINING_NOTIFICATION", cityFighter.GetGladiatorName());
			}
			break;
		case TaskTypes.UPGRADE:
		{
			Building building = _task.GetTarget() as Building;
			if (building != null)
			{
				// The building's name key is localized first and then inserted into the message.
				result = RebornLocalization.Get("BUILDING_UPGRADE_NOTIFICATION", RebornLocalization.Get(building.nameKey));
			}
			break;
		}
		}
		return result;
	}

	public void CreateLocalNotificationFromMultiplayerEvent(MultiplayerEvent _multiplayerEvent, int _index)
	{
		// An event with only one season gets no end-of-season notification.
		if (_multiplayerEvent.GetMaxSeasons(GameFSM.userSaveGame.GetUserInfo()) == 1)
		{
			return;
		}
		string body = RebornLocalization.Get("MULTIPLAYER_EVENT_OUTDATED_NOTIFICATION", RebornLocalization.Get(_multiplayerEvent.eventNameKey));
		System.DateTime nextEndOfSeason = _multiplayerEvent.GetNextEndOfSeason();
		if (!_multiplayerEvent.HasExpired(nextEndOfSeason))
		{
			// The season end is converted to local time to match DateTime.Now; an end two hours
			// away gives 7200 s.
			System.TimeSpan timeSpan = nextEndOfSeason.ToLocalTime() - System.DateTime.Now;
			AndroidNotificationConfiguration androidNotificationConfiguration = new AndroidNotificationConfiguration((long)timeSpan.TotalSeconds, body, body, body);
			androidNotificationConfiguration.sound = true;
			androidNotificationConfiguration.vibrate = true;
			androidNotificationsCount++;
			androidNotificationConfiguration.cancelsNotificationId = androidNotificationsCount;
			int notificationId = EtceteraAndroid.scheduleNotification(androidNotificationConfiguration);
			GameFSM.userSaveGame.androidNotificationsId.Add(notificationId);
		}
	}

	public void CreateLocalNotifcationForMultiplayerTournament(System.DateTime date)
	{
		string body = RebornLocalization.Get("TOURNAMENT_ENDED_BODY");
		// Fires one hour after the season ends: a season ending in 30 minutes gives a delay of
		// 5400 s.
		System.TimeSpan timeSpan = date.AddHours(1.0).ToLocalTime() - System.DateTime.Now;
		AndroidNotificationConfiguration notification = new AndroidNotificationConfiguration((long)timeSpan.TotalSeconds, body, body, body);
		notification.sound = true;
		notification.vibrate = true;
		androidNotificationsCount++;
		notification.cancelsNotificationId = androidNotificationsCount;
		int notificationId = EtceteraAndroid.scheduleNotification(notification);
		GameFSM.userSaveGame.androidNotificationsId.Add(notificationId);
	}

	private void ClearNotifications()
	{
		if (GameFSM.userSaveGame == null)
		{
			return;
		}
		// Cancels each stored id, then empties the list and resets the counter, so numbering
		// restarts at 1 on the next pause.
		for (int i = 0; i < GameFSM.userSaveGame.androidNotificationsId.Count; i++)
		{
			EtceteraAndroid.cancelNotification(GameFSM.userSaveGame.androidNotificationsId[i]);
		}
		GameFSM.userSaveGame.androidNotificationsId.Clear();
		androidNotificationsCount = 0;
	}

	public void AskToEnableNotifications()
	{
		// Both answers are saved through ToggleNotifications; only yes also requests the push
		// token.
		CityHud.Instance.yesNoWindow.Open(delegate (bool _yes)
		{
			if (_yes)
			{
				ToggleNotifications(true);
			}
			else
			{
				ToggleNotifications(false);
			}
		}, "ASK_NOTIFICATIONS_TITLE", "ASK_NOTIFICATIONS_BODY");
	}

	/// <summary>
	/// Called with the Firebase token. Passes the token to the online manager so it can set up push notifications.
	/// </summary>
	/// <param name="token">The received token.</param>
	private static void OnPushTokenReceived(string token)
	{
		// A null token is ignored, as is a missing online manager; null is passed as the second
		// argument.
		if (token != null)
		{
			if (GFFOnlineManager.Instance != null)
			{
				GFFOnlineManager.Instance.InitializePushNotifications(token, null);
			}
		}
	}
}
