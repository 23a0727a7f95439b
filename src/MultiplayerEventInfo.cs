/*
 * Drives one event card in a multiplayer event list. Initialize stores the event, the server time
 * and three callbacks, then either hides the card or picks one display state: preview countdown,
 * password lock, error, defense setup or ready to fight. It chooses by checking release, end,
 * password and playability in that order. Each state method switches the same set of child objects
 * so that one action area shows at a time. Countdowns run once per second through InvokeRepeating:
 * when the start countdown reaches zero, Release reruns the released-state checks, and when the
 * end countdown reaches zero, the card switches to the ended error.
 */
using System;
using Reborn.TaskManaging;
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerEventInfo : MonoBehaviour
{
	protected MultiplayerEvent multiplayerEvent;

	/// <summary>
	/// Callbacks stored by Initialize: the info action fires from both the info button and the
	/// poster, the enter-combat action after payment, and the configure action from the configure
	/// button.
	/// </summary>
	protected Action<MultiplayerEvent> infoAction;

	protected Action<MultiplayerEvent, bool, MatchDifficulties> enterCombatAction;

	protected Action<MultiplayerEvent> configureCombatAction;

	[SerializeField]
	public Image eventPoster;

	[SerializeField]
	public RebornText eventNameLabel;

	[SerializeField]
	public GFFMultiResourceButton enterCombatButton;

	[SerializeField]
	public RebornButton configureButton;

	[SerializeField]
	public Text rewardForChangeTeamLabel;

	[SerializeField]
	public RebornButton infoButton;

	[SerializeField]
	public RebornButton passwordProtectedButton;

	[SerializeField]
	public GameObject timeToStart;

	[SerializeField]
	public GameObject timeLeft;

	[SerializeField]
	public Text timeLeftLabel;

	[SerializeField]
	public Text timeToStartLabel;

	[SerializeField]
	public GameObject errorGameObject;

	[SerializeField]
	public RebornText error;

	private RebornButton posterButton;

	private static string INVALID_PASSWORD_ERROR_KEY = "INVALID_PASSWORD_ERROR";

	/// <summary>
	/// Server time captured at Initialize and used for the first countdown values; the repeating
	/// ticks read fresh time from TimeManager instead.
	/// </summary>
	private DateTime? serverDateTime;

	/// <summary>
	/// Saved per-event data looked up by event name; it stays null until the player has data for
	/// this event or PasswordEntered creates it.
	/// </summary>
	private MultiplayerEventData multiplayerEventData;

	/// <summary>
	/// The password check comes before CanBePlayed, so a locked event shows the lock even when it
	/// would also report an error.
	/// </summary>
	public virtual void Initialize(MultiplayerEvent _multiplayerEvent, DateTime? _serverDateTime, Action<MultiplayerEvent> _infoButtonAction, Action<MultiplayerEvent, bool, MatchDifficulties> _enterCombatAction, Action<MultiplayerEvent> _configureAction)
	{
		multiplayerEvent = _multiplayerEvent;
		infoAction = _infoButtonAction;
		enterCombatAction = _enterCombatAction;
		serverDateTime = _serverDateTime;
		configureCombatAction = _configureAction;
		eventNameLabel.text = RebornLocalization.Get(_multiplayerEvent.eventNameKey);
		eventNameLabel.ArabicFix();
		// The poster arrives through the PosterLoadedHandler callback rather than as a return
		// value.
		_multiplayerEvent.LoadPoster(PosterLoadedHandler);
		infoButton.OnClickEvent += Info_OnClickEvent;
		posterButton = eventPoster.GetComponent<RebornButton>();
		posterButton.OnClickEvent += Info_OnClickEvent;
		multiplayerEventData = GameFSM.gameData.SearchMultiplayerEvent(_multiplayerEvent.GetName());
		if (_multiplayerEvent.IsReleased(_serverDateTime))
		{
			// A positive result from HasEnded means the event is over; zero or a negative value
			// continues to the playable checks.
			if (!(_multiplayerEvent.HasEnded(_serverDateTime) > 0.0))
			{
				bool passwordRejected = false;
				if (_multiplayerEvent.HasPassword())
				{
					// With no saved data the password stays null, so IsPasswordValid is asked
					// about a null password.
					string password = null;
					if (multiplayerEventData != null)
					{
						password = multiplayerEventData.GetSavedPassword();
					}
					passwordRejected = !_multiplayerEvent.IsPasswordValid(password);
				}
				if (passwordRejected)
				{
					PasswordProtected();
					return;
				}
				// A null or empty key means the event can be played; any other key is shown as the
				// error text.
				string errorKey = _multiplayerEvent.CanBePlayed(_serverDateTime);
				if (string.IsNullOrEmpty(errorKey))
				{
					PlayableAndConfigurable();
				}
				else
				{
					HasError(errorKey);
				}
			}
			else
			{
				EventHasEnded(_multiplayerEvent, _serverDateTime);
			}
		}
		else if (_multiplayerEvent.IsInPreview(_serverDateTime))
		{
			Preview();
		}
		else
		{
			// Neither released nor in preview, so the whole card is hidden.
			Toggle(_toggle: false);
		}
	}

	protected virtual void Info_OnClickEvent(GameObject _source)
	{
		infoAction(multiplayerEvent);
	}

	public virtual void OnClose()
	{
	}

	public void PlayableAndConfigurable()
	{
		// Defense setup is needed when there is no saved data or the saved data is outdated for
		// the current user; in that case the configure button replaces the enter-combat button.
		bool needsDefense = multiplayerEventData == null || multiplayerEventData.IsOutdated(GameFSM.userSaveGame.GetUserInfo(), multiplayerEvent);
		ConfigureTimeLeftToEnd();
		if (needsDefense)
		{
			ConfigureDefense();
		}
		else
		{
			CanFight();
		}
	}

	public void ConfigureDefense()
	{
		// Shows the hard-coin reward with a plus sign, so a reward of 5 reads "+5".
		rewardForChangeTeamLabel.text = $"+{GameFSM.Instance.hardCoinRewardWhenChangeDefenseTeam}";
		configureButton.gameObject.SetActive(value: true);
		enterCombatButton.gameObject.SetActive(value: false);
		passwordProtectedButton.gameObject.SetActive(value: false);
		timeToStart.SetActive(value: false);
		errorGameObject.SetActive(value: false);
		configureButton.OnClickEvent += delegate
		{
			configureCombatAction(multiplayerEvent);
		};
	}

	protected virtual void CanFight()
	{
		configureButton.gameObject.SetActive(value: false);
		enterCombatButton.gameObject.SetActive(value: true);
		timeToStart.gameObject.SetActive(value: false);
		errorGameObject.SetActive(value: false);
		passwordProtectedButton.gameObject.SetActive(value: false);
		// Connectivity is sampled once, when CanFight runs, and the click callback uses that
		// captured value rather than checking again.
		bool internetAvailable = GFFOnlineManager.Instance.IsReady();
		// Costs depend on GetDifficulty, which is NONE here unless a subclass overrides it.
		GFFResourcesCollection[] costs = multiplayerEvent.GetCosts(GetDifficulty());
		// A true _paid enters combat only if the captured connectivity was ready. A false _paid
		// opens the buy window with the shortfall between the costs and owned resources, then
		// passes the window's result on to the enter-combat action.
		enterCombatButton.Initialize(costs, 0f, delegate(bool _paid)
		{
			if (_paid)
			{
				if (internetAvailable)
				{
					enterCombatAction(multiplayerEvent, _paid, GetDifficulty());
				}
				else
				{
					ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("MP_BUTTON_CONNECTION_ERROR"), true);
				}
			}
			else
			{
				ResourcesCollection<ResourceTypes>[] resourcesDiff = GFFResourcesManager.Instance.GetResourcesDiff(costs);
				GFFBuyHardWindow.Instance.Open("BUY_RESOURCES_TO_COMBAT", delegate(bool _paidWithHardCoins)
				{
					enterCombatAction(multiplayerEvent, _paidWithHardCoins, GetDifficulty());
				}, null, resourcesDiff);
			}
		}, "FIND_COMBAT", null);
	}

	public void HasError(string _key)
	{
		configureButton.gameObject.SetActive(value: false);
		enterCombatButton.gameObject.SetActive(value: false);
		timeToStart.gameObject.SetActive(value: false);
		passwordProtectedButton.gameObject.SetActive(value: false);
		// The error state still shows the time left until the event ends.
		ConfigureTimeLeftToEnd();
		errorGameObject.SetActive(value: true);
		error.SetKey(_key);
	}

	/// <summary>
	/// Repeats Initialize's released branch using the stored fields and the given time; if the
	/// event has already ended, the card is left unchanged.
	/// </summary>
	public void Release(DateTime? _serverTime)
	{
		if (!(multiplayerEvent.HasEnded(_serverTime) > 0.0))
		{
			bool passwordRejected = false;
			if (multiplayerEvent.HasPassword())
			{
				string password = null;
				if (multiplayerEventData != null)
				{
					password = multiplayerEventData.GetSavedPassword();
				}
				passwordRejected = !multiplayerEvent.IsPasswordValid(password);
			}
			if (passwordRejected)
			{
				PasswordProtected();
				return;
			}
			string errorKey = multiplayerEvent.CanBePlayed(_serverTime);
			if (string.IsNullOrEmpty(errorKey))
			{
				PlayableAndConfigurable();
			}
			else
			{
				HasError(errorKey);
			}
		}
	}

	public void Preview()
	{
		configureButton.gameObject.SetActive(value: false);
		enterCombatButton.gameObject.SetActive(value: false);
		// Preview hides the time-left area and shows the time-to-start countdown instead.
		timeLeft.gameObject.SetActive(value: false);
		errorGameObject.SetActive(value: false);
		passwordProtectedButton.gameObject.SetActive(value: false);
		ConfigurePreviewTime();
	}

	public void PasswordProtected()
	{
		passwordProtectedButton.gameObject.SetActive(value: true);
		passwordProtectedButton.OnClickEvent += PasswordProtectedButton_OnClickEvent;
		configureButton.gameObject.SetActive(value: false);
		enterCombatButton.gameObject.SetActive(value: false);
		timeToStart.gameObject.SetActive(value: false);
		errorGameObject.SetActive(value: false);
		ConfigureTimeLeftToEnd();
	}

	public void EventHasEnded(MultiplayerEvent _multiplayerEvent, DateTime? _serverDateTime)
	{
		configureButton.gameObject.SetActive(value: false);
		enterCombatButton.gameObject.SetActive(value: false);
		timeLeft.gameObject.SetActive(value: false);
		passwordProtectedButton.gameObject.SetActive(value: false);
		timeToStart.gameObject.SetActive(value: false);
		errorGameObject.SetActive(value: true);
		// The error key is whatever CanBePlayed reports for the given time.
		error.SetKey(_multiplayerEvent.CanBePlayed(_serverDateTime));
	}

	private void PasswordProtectedButton_OnClickEvent(GameObject _source)
	{
		// PasswordEntered unsubscribes itself first, so each opening of the window is handled
		// once.
		CityHud.Instance.writeNameWindow.OpenForPassword();
		CityHud.Instance.writeNameWindow.OnWriteNameEnd += PasswordEntered;
	}

	private void PasswordEntered(string _newPassword)
	{
		CityHud.Instance.writeNameWindow.OnWriteNameEnd -= PasswordEntered;
		// A rejected password shows an error and keeps the locked state.
		if (!multiplayerEvent.IsPasswordValid(_newPassword))
		{
			ErrorMessageManager.Instance.ShowError(RebornLocalization.Get(INVALID_PASSWORD_ERROR_KEY), true);
			return;
		}
		// Creates and registers event data when none exists, so the password has somewhere to be
		// stored before the game is saved.
		if (multiplayerEventData == null)
		{
			multiplayerEventData = MultiplayerEventData.NewFromMultiplayerEvent(multiplayerEvent);
			GameFSM.gameData.UpdateOrCreateMultiplayerEvent(multiplayerEventData);
		}
		multiplayerEventData.SavePassword(_newPassword);
		SaveGameManager.Instance.SaveGame();
		PlayableAndConfigurable();
	}

	private void PosterLoadedHandler(Texture2D _poster)
	{
		// Assigns a copy of the material, so setting the texture changes only this card's poster
		// and not other images that share the material.
		eventPoster.material = new Material(eventPoster.material);
		eventPoster.material.SetTexture("_ColorTex", _poster);
	}

	public void Toggle(bool _toggle)
	{
		if (_toggle)
		{
			gameObject.SetActive(value: true);
		}
		else
		{
			gameObject.SetActive(value: false);
		}
	}

	private void ConfigureTimeLeftToEnd()
	{
		// Both dates must be non-empty; otherwise the time-left area stays hidden and no timer
		// starts.
		bool hasDates = !string.IsNullOrEmpty(multiplayerEvent.endDate) && !string.IsNullOrEmpty(multiplayerEvent.startDate);
		timeLeft.gameObject.SetActive(value: false);
		if (hasDates)
		{
			// Nullable subtraction yields null if either date is null, and then no timer starts.
			TimeSpan? timeSpan = multiplayerEvent.GetEndDate() - serverDateTime;
			if (timeSpan.HasValue)
			{
				timeLeft.gameObject.SetActive(value: true);
				RefreshTimeLabel(timeLeftLabel, timeSpan.Value.TotalSeconds);
				// InvokeRepeating finds the method by its string name, runs it at once and then
				// every second, so the name must match the method.
				InvokeRepeating("TimeLeftToEndRepeating", 0f, 1f);
			}
		}
	}

	private void ConfigurePreviewTime()
	{
		TimeSpan? timeSpan = multiplayerEvent.GetStartDate() - serverDateTime;
		if (timeSpan.HasValue)
		{
			timeToStart.gameObject.SetActive(value: true);
			RefreshTimeLabel(timeToStartLabel, timeSpan.Value.TotalSeconds);
			InvokeRepeating("PreviewTimeRepeating", 0f, 1f);
		}
		else
		{
			timeToStart.gameObject.SetActive(value: false);
		}
	}

	private void TimeLeftToEndRepeating()
	{
		DateTime? serverTime = TimeManager.Instance.GetServerTime();
		TimeSpan? timeSpan = multiplayerEvent.GetEndDate() - serverTime;
		// For example, an end of 12:00:00 with server time 11:59:59 gives 1 second left. Once the
		// remaining time is zero or less, the card switches to the ended state and the timer is
		// cancelled.
		RefreshTimeLabel(timeLeftLabel, timeSpan.Value.TotalSeconds);
		if (timeSpan.Value.TotalSeconds > 0.0)
		{
			RefreshTimeLabel(timeToStartLabel, timeSpan.Value.TotalSeconds);
			return;
		}
		EventHasEnded(multiplayerEvent, serverTime);
		CancelInvoke("TimeLeftToEndRepeating");
	}

	private void PreviewTimeRepeating()
	{
		DateTime? serverTime = TimeManager.Instance.GetServerTime();
		TimeSpan? timeSpan = multiplayerEvent.GetStartDate() - serverTime;
		// While the start lies ahead, only the label updates; at zero or below, Release runs with
		// the fresh server time and the preview timer stops.
		if (timeSpan.Value.TotalSeconds > 0.0)
		{
			RefreshTimeLabel(timeToStartLabel, timeSpan.Value.TotalSeconds);
			return;
		}
		Release(serverTime);
		CancelInvoke("PreviewTimeRepeating");
	}

	private void RefreshTimeLabel(Text _label, double _seconds)
	{
		// Seconds are cast to float before formatting.
		_label.text = Task<ResourceTypes>.GetFormatedDate((float)_seconds);
	}

	/// <summary>
	/// Used both to pick costs and as the difficulty passed to the enter-combat action.
	/// </summary>
	public virtual MatchDifficulties GetDifficulty()
	{
		return MatchDifficulties.NONE;
	}
}
