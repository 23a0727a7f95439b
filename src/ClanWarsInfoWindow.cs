/*
 * Runs the clan war window. Opening first checks the online connection, then Initialize rebuilds
 * the visible section from the ClanWarsManager state and the player's clan role. Initialize runs
 * again on every manager state change, right after the start button is pressed and when a start
 * attempt fails, so the window follows the war from searching through preview, war and result
 * calculation to the end. The in-war summary and reward panels are made once from templates and
 * cached. In the None state, while the war cooldown is pending, Update polls it every ten seconds
 * to restore the start button's tint.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsInfoWindow : GFFWindow
{
	private Color deactivatedColor = Color.white;

	/// <summary>
	/// Awake overwrites this with the start button image's own colour, so clearing the cooldown
	/// restores the button's look from the editor.
	/// </summary>
	private Color activatedColor = Color.white;

	[SerializeField]
	private GameObject searchingStateSection = null;

	[SerializeField]
	private GameObject seachStateSection = null;

	[SerializeField]
	private GameObject warInfoStateSection = null;

	[SerializeField]
	private GameObject calculateWarSection = null;

	[SerializeField]
	private ClanWarsCalculateWarSection calculateWarTemplate = null;

	[SerializeField]
	private ClanWarsInfoStateSection warInfoSection = null;

	[SerializeField]
	private ClanWarsRewardSection rewardSectionTemplate = null;

	[SerializeField]
	private RebornButton startWarButton = null;

	[SerializeField]
	private RebornButton cancelWarButton = null;

	[SerializeField]
	private RebornButton viewLastWarInfoButton = null;

	[SerializeField]
	private RebornButton viewLastWarInfo2Button = null;

	[SerializeField]
	private ClanWarsTutorialComponent tutorial = null;

	/// <summary>
	/// While true, Update calls CheckWarCooldown once unscaled time passes nextCheck.
	/// </summary>
	private bool checkWarCooldown;

	private float nextCheck;

	protected override void Awake()
	{
		if (startWarButton != null)
		{
			activatedColor = startWarButton.GetComponent<Image>().color;
		}
		base.Awake();
	}

	public override void Open()
	{
		// Without a ready online connection the window is not opened at all; an error is shown and
		// Initialize never runs.
		if (!GFFOnlineManager.Instance.IsReady())
		{
			string errorMessage = RebornLocalization.Get("MP_BUTTON_CONNECTION_ERROR");
			ErrorMessageManager.Instance.ShowError(errorMessage, true);
			return;
		}
		base.Open();
		Initialize();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		startWarButton.OnClickEvent += StartWarButton_OnClickEvent;
		cancelWarButton.OnClickEvent += CancelWarButton_OnClickEvent;
		viewLastWarInfoButton.OnClickEvent += ViewLastWarInfoButton_OnClickEvent;
		viewLastWarInfo2Button.OnClickEvent += ViewLastWarInfo2Button_OnClickEvent;
		ClanWarsManager.OnStateChange += ClanWarOnStateChange;
		if (GFFOnlineManager.Instance != null)
		{
			// The clan chat callback lets the window close itself when the player is kicked.
			GFFOnlineManager.Instance.AddClanChatCallback(OnReceiveClanMessage);
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		startWarButton.OnClickEvent -= StartWarButton_OnClickEvent;
		cancelWarButton.OnClickEvent -= CancelWarButton_OnClickEvent;
		viewLastWarInfoButton.OnClickEvent -= ViewLastWarInfoButton_OnClickEvent;
		viewLastWarInfo2Button.OnClickEvent -= ViewLastWarInfo2Button_OnClickEvent;
		ClanWarsManager.OnStateChange -= ClanWarOnStateChange;
		if (GFFOnlineManager.Instance != null)
		{
			GFFOnlineManager.Instance.RemoveClanChatCallback(OnReceiveClanMessage);
		}
	}

	public override void Close(bool _withAnimation = true)
	{
		base.Close(_withAnimation);
	}

	private void Update()
	{
		// Unscaled time keeps the ten-second polling going even when the game's time scale is
		// changed or set to zero.
		if (checkWarCooldown && Time.unscaledTime > nextCheck)
		{
			CheckWarCooldown();
		}
	}

	private void Initialize()
	{
		// With no manager or no clan there is nothing to show, so the window closes itself.
		if (ClanWarsManager.Instance == null || !Clan.HasClan)
		{
			Close();
			return;
		}
		ClanWarState getClanWarState = ClanWarsManager.Instance.ClanWarState;
		ClanRole getClanRole = Clan.CurrentMember.role;
		// All sections are hidden first, so only the section the switch picks below ends up
		// visible.
		DisableAllSections();
		switch (getClanWarState)
		{
		case ClanWarState.Searching:
			searchingStateSection.SetActive(value: true);
			viewLastWarInfo2Button.interactable = (ClanWarsManager.Instance.GetPreviousClanWarData() != null);
			// Only the clan master or a general may cancel a search or start a war; other members
			// see these buttons as non-interactive.
			cancelWarButton.interactable = (getClanRole == ClanRole.ClanMaster || getClanRole == ClanRole.General);
			break;
		case ClanWarState.InPreview:
		case ClanWarState.InWar:
			warInfoStateSection.SetActive(value: true);
			rewardSection.SetActive(value: true);
			// The summary panel is made from its template on the first visit and reused after
			// that. SetParent keeps the world position, so the RectTransform values are reset to
			// place the copy inside its container.
			if (cachedWarInfoSectionInstance == null)
			{
				ClanWarsInfoStateSection instance = UnityEngine.Object.Instantiate(warInfoSection);
				instance.transform.SetParent(warInfoStateSection.transform);
				instance.GetComponent<RectTransform>().offsetMin = Vector2.one;
				instance.GetComponent<RectTransform>().offsetMax = Vector2.one;
				instance.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
				instance.GetComponent<RectTransform>().localScale = Vector3.one;
				cachedWarInfoSectionInstance = instance;
			}
			cachedWarInfoSectionInstance.Initialize();
			if (getClanWarState == ClanWarState.InWar)
			{
				rewardSection.SetActive(value: true);
				if (cachedRewardSectionInstance == null)
				{
					ClanWarsRewardSection rewardSectionInstance = UnityEngine.Object.Instantiate(rewardSectionTemplate);
					rewardSectionInstance.transform.SetParent(rewardSection.transform);
					rewardSectionInstance.GetComponent<RectTransform>().offsetMin = Vector2.one;
					rewardSectionInstance.GetComponent<RectTransform>().offsetMax = Vector2.one;
					rewardSectionInstance.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
					rewardSectionInstance.GetComponent<RectTransform>().localScale = Vector3.one;
					cachedRewardSectionInstance = rewardSectionInstance;
				}
				cachedRewardSectionInstance.Initialize();
			}
			else
			{
				// In preview the reward section is hidden again after being turned on above, so
				// rewards show only during the war itself.
				rewardSection.SetActive(value: false);
			}
			break;
		case ClanWarState.CalculateWarResults:
			calculateWarSection.SetActive(value: true);
			calculateWarTemplate.Initialize();
			break;
		case ClanWarState.Ended:
			seachStateSection.SetActive(value: true);
			viewLastWarInfoButton.interactable = (ClanWarsManager.Instance.GetPreviousClanWarData() != null);
			startWarButton.interactable = (getClanRole == ClanRole.ClanMaster || getClanRole == ClanRole.General);
			break;
		case ClanWarState.None:
			seachStateSection.SetActive(value: true);
			viewLastWarInfoButton.interactable = (ClanWarsManager.Instance.GetPreviousClanWarData() != null);
			startWarButton.interactable = (getClanRole == ClanRole.ClanMaster || getClanRole == ClanRole.General);
			// Only the None state starts the cooldown check; Ended shows the same buttons without
			// it.
			CheckWarCooldown();
			break;
		}
		tutorial.Initialize();
	}

	private void DisableAllSections()
	{
		searchingStateSection.SetActive(value: false);
		seachStateSection.SetActive(value: false);
		warInfoStateSection.SetActive(value: false);
		calculateWarSection.SetActive(value: false);
	}

	private void CancelWarButton_OnClickEvent(GameObject _source)
	{
		ClanWarsManager.Instance.CancelClanWars();
	}

	private void StartWarButton_OnClickEvent(GameObject _source)
	{
		ClanWarsManager.Instance.TryToStartClanWars(ClanWarsStartCallback);
		// The window is rebuilt at once, and ClanWarsStartCallback rebuilds it again only if the
		// attempt fails.
		Initialize();
	}

	private void ViewLastWarInfo2Button_OnClickEvent(GameObject _source)
	{
		CityHud.Instance.pastClanWarInfoWindow.Open(_openedFromClanWindow: false);
	}

	private void ViewLastWarInfoButton_OnClickEvent(GameObject _source)
	{
		CityHud.Instance.pastClanWarInfoWindow.Open(_openedFromClanWindow: false);
	}

	private void CheckWarCooldown()
	{
		if (Clan.HasClan)
		{
			// The grey tint is used only while the member may start a war and the clan's next war
			// time is still in the future. For example, with nextWar 25 seconds away, the checks
			// at about 10 and 20 seconds keep the tint, and the check at 30 restores
			// activatedColor and stops the polling.
			if (startWarButton.interactable && DateTime.UtcNow < Clan.Current.nextWar)
			{
				startWarButton.GetComponent<Image>().color = deactivatedColor;
				checkWarCooldown = true;
			}
			else
			{
				startWarButton.GetComponent<Image>().color = activatedColor;
				checkWarCooldown = false;
			}
			nextCheck = Time.unscaledTime + 10f;
		}
		else
		{
			// Without a clan the polling stops and the button keeps its current tint.
			checkWarCooldown = false;
		}
	}

	private void ClanWarOnStateChange(ClanWarState _oldState, ClanWarState _newState)
	{
		Initialize();
	}

	private void ClanWarsStartCallback(bool foundWar, bool success)
	{
		if (!success)
		{
			Initialize();
		}
	}

	private void OnReceiveClanMessage(ClanMessage _message)
	{
		if (_message.SubType == ClanMessage.MessageSubType.Kicked)
		{
			Close();
		}
	}
}
