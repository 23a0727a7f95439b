/*
 * Runs the clan form used both to create a new clan and to edit the current one. Initialize
 * localizes the dropdowns, then picks edit mode when the player has a clan, filling the fields
 * from it, or create mode, with blank fields and a default banner. Button events are wired in
 * OnEnable and unwired in OnDisable. The create, apply and flag-editor paths all send data through
 * GFFOnlineManager, and bannerBase64 carries the banner between the flag editor and the submit.
 */
using System;
using System.Collections.Generic;
using GameSparks.Api.Responses;
using UnityEngine;
using UnityEngine.UI;

public class ClanWindowCreateContent : ClanWindowBaseContent
{
	[SerializeField]
	private UIClanBanner flag;

	[SerializeField]
	private ClanFlagEditorWindow flagEditor;

	[SerializeField]
	private GameObject createClanWindow;

	[SerializeField]
	private InputField nameInput;

	[SerializeField]
	private InputField descriptionInput;

	[SerializeField]
	private RebornDropdown permissionDropdown;

	[SerializeField]
	private RebornDropdown minFameDropdown;

	[SerializeField]
	private RebornDropdown languageDropdown;

	[SerializeField]
	private RebornButton cancelButton;

	[SerializeField]
	private RebornButton createClanButton;

	[SerializeField]
	private RebornButton applyChangeButton;

	[SerializeField]
	private RebornButton editFlagButton;

	/// <summary>
	/// Only CreateMode sets this. It gates the create button enabling in Update and the banner
	/// capture call in OnDisable.
	/// </summary>
	private bool creatingClan;

	/// <summary>
	/// CreateEditClan sets this so OnDisable can tell whether the form was submitted.
	/// </summary>
	private bool createButtonPressed;

	/// <summary>
	/// Holds the typed name with '#' removed, and only OnClanNameChanged updates it. Submission
	/// sends this value, not nameInput.text.
	/// </summary>
	private string clanName = string.Empty;

	private Clan currentClan;

	/// <summary>
	/// Holds the banner data shared by edit mode, the flag editor and both submit calls.
	/// </summary>
	private string bannerBase64 = string.Empty;

	/// <summary>
	/// The first lookup builds this lazily, and it is shared across all instances.
	/// </summary>
	private static Dictionary<string, int> languageCodeToDropdownIndex;

	private void Update()
	{
		// Enables the create button once both name and description hold text. CreateMode starts
		// the button disabled.
		if (creatingClan && !string.IsNullOrEmpty(nameInput.text) && !string.IsNullOrEmpty(descriptionInput.text))
		{
			createClanButton.interactable = true;
		}
	}

	public void OnEnable()
	{
		// OnDisable removes these same handlers, so re-enabling the panel does not stack duplicate
		// subscriptions.
		createClanButton.OnClickEvent += CreateEditClan;
		applyChangeButton.OnClickEvent += CreateEditClan;
		editFlagButton.OnClickEvent += OnClickEditFlagButtonClicked;
		cancelButton.OnClickEvent += OnCancelButtonClicked;
		nameInput.onValueChanged.AddListener(OnClanNameChanged);
	}

	public void OnDisable()
	{
		createClanButton.OnClickEvent -= CreateEditClan;
		applyChangeButton.OnClickEvent -= CreateEditClan;
		editFlagButton.OnClickEvent -= OnClickEditFlagButtonClicked;
		cancelButton.OnClickEvent -= OnCancelButtonClicked;
		nameInput.onValueChanged.RemoveAllListeners();
		// Leaving create mode without submitting hands the banner capture empty data.
		if (creatingClan && !createButtonPressed)
		{
			CityManager.Instance.BannerCapture.SetDataAndCapture(string.Empty);
		}
	}

	public override void Initialize(ClanWindow _mainWindow)
	{
		base.Initialize(_mainWindow);
		// Localization runs before either mode fills the fields and sets the dropdown values.
		SetDropDownsValues();
		if (Clan.HasClan)
		{
			EditMode();
		}
		else
		{
			CreateMode();
		}
	}

	public void EditMode()
	{
		currentClan = Clan.Current;
		flag.RefreshContent(currentClan.bannerBase64);
		flagEditor.gameObject.SetActive(false);
		applyChangeButton.gameObject.SetActive(true);
		cancelButton.gameObject.SetActive(true);
		nameInput.text = Clan.Current.teamName;
		nameInput.textComponent.ArabicFix();
		descriptionInput.text = Clan.Current.description;
		descriptionInput.textComponent.ArabicFix();
		// Index 0 means open and 1 means closed, matching how CreateEditClan reads isOpen.
		permissionDropdown.dropdown.value = ((!Clan.Current.isOpen) ? 1 : 0);
		minFameDropdown.dropdown.value = GetFameDropdownValue(Clan.Current.minFame);
		languageDropdown.dropdown.value = GetLanguageDropdownValue(Clan.Current.language);
		bannerBase64 = currentClan.bannerBase64;
		createClanButton.gameObject.SetActive(false);
	}

	public void CreateMode()
	{
		creatingClan = true;
		createButtonPressed = false;
		flagEditor.gameObject.SetActive(false);
		createClanButton.gameObject.SetActive(true);
		createClanButton.interactable = false;
		nameInput.text = string.Empty;
		descriptionInput.text = string.Empty;
		permissionDropdown.dropdown.value = 0;
		minFameDropdown.dropdown.value = 0;
		string country = GameFSM.userSaveGame.GetUserInfo().GetCountry();
		if (string.IsNullOrEmpty(country))
		{
			GFFOnlineManager.Instance.GetPlayerCountry(delegate(string _country, LogEventResponse responseCountry)
			{
				if (!responseCountry.HasErrors && this != null)
				{
					country = _country;
				}
			});
		}
		languageDropdown.dropdown.value = GetLanguageDropdownValue(GameFSM.userSaveGame.GetUserInfo().GetCountry());
		applyChangeButton.gameObject.SetActive(false);
		cancelButton.gameObject.SetActive(false);
		bannerBase64 = UIClan.GetDefaultBanner();
		flag.RefreshContent(bannerBase64);
	}

	public void SetDropDownsValues()
	{
		// Each caption and option text is used as a localization key and replaced in place by its
		// translation.
		permissionDropdown.dropdown.captionText.text = RebornLocalization.Get(permissionDropdown.dropdown.captionText.text);
		permissionDropdown.dropdown.captionText.ArabicFix();
		for (int j = 0; j < permissionDropdown.dropdown.options.Count; j++)
		{
			permissionDropdown.dropdown.options[j].text = RebornLocalization.Get(permissionDropdown.dropdown.options[j].text);
		}
		languageDropdown.dropdown.captionText.text = RebornLocalization.Get(languageDropdown.dropdown.captionText.text);
		languageDropdown.dropdown.captionText.ArabicFix();
		for (int i = 0; i < languageDropdown.dropdown.options.Count; i++)
		{
			languageDropdown.dropdown.options[i].text = RebornLocalization.Get(languageDropdown.dropdown.options[i].text);
		}
		minFameDropdown.dropdown.captionText.text = RebornLocalization.Get(minFameDropdown.dropdown.captionText.text);
		minFameDropdown.dropdown.captionText.ArabicFix();
	}

	private void OnClickEditFlagButtonClicked(GameObject _source)
	{
		flagEditor.gameObject.SetActive(true);
		// The form is hidden while the editor is open. OnFlagEditorWindowClose shows it again.
		flagEditor.Open(bannerBase64, this);
		createClanWindow.SetActive(false);
	}

	public void EditClanFrag()
	{
		// Sends only the new banner, together with the clan's stored fields. Without a clan
		// nothing is sent, so in create mode the banner waits for CreateEditClan.
		if (Clan.Current != null)
		{
			GFFOnlineManager.Instance.ModifyClanData(Clan.Current.teamId, Clan.Current.teamName, Clan.Current.description, bannerBase64, Clan.Current.isOpen, Clan.Current.minFame, Clan.Current.language, delegate
			{
				// Checks that the Unity object still exists when the callback arrives after
				// destruction.
				if (this != null)
				{
					applyChangeButton.interactable = true;
				}
			});
		}
	}

	public void CreateEditClan(GameObject _source)
	{
		createButtonPressed = true;
		string newDescription = descriptionInput.text;
		string language = GetLanguageCode(languageDropdown.dropdown.value);
		bool isOpen = permissionDropdown.dropdown.value == 0;
		// The first option gives 0. Any other option parses the caption text as an integer.
		int minFame = ((minFameDropdown.dropdown.value != 0) ? int.Parse(minFameDropdown.dropdown.captionText.text) : 0);
		// Chooses between modify and create by whether Clan.Current exists, not by creatingClan.
		if (Clan.Current != null)
		{
			GFFOnlineManager.Instance.ModifyClanData(Clan.Current.teamId, clanName, newDescription, bannerBase64, isOpen, minFame, language, delegate
			{
				if (this != null)
				{
					applyChangeButton.interactable = true;
					mainWindow.GetMyClanAndOpenMyClanTab();
				}
			});
		}
		else
		{
			GFFOnlineManager.Instance.CreateClan(clanName, newDescription, bannerBase64, isOpen, minFame, language, delegate(string teamId, bool success)
			{
				if (this != null)
				{
					mainWindow.GetMyClanAndOpenMyClanTab();
				}
			});
		}
	}

	private void OnCancelButtonClicked(GameObject _source)
	{
		mainWindow.MyClanState();
	}

	/// <summary>
	/// The flag editor calls this with the edited banner. It restores the form, refreshes the
	/// preview and pushes the banner for an existing clan.
	/// </summary>
	public void OnFlagEditorWindowClose(string _bannerBase64)
	{
		bannerBase64 = _bannerBase64;
		createClanWindow.SetActive(true);
		flag.RefreshContent(bannerBase64);
		flagEditor.gameObject.SetActive(false);
		EditClanFrag();
	}

	public void OnClanNameChanged(string str)
	{
		// For example, "   " becomes empty after removing spaces, which gives false, and "A#B"
		// stores clanName "AB".
		applyChangeButton.interactable = !string.IsNullOrEmpty(str.Replace(" ", string.Empty));
		clanName = str.Replace("#", string.Empty);
	}

	private string GetLanguageCode(int index)
	{
		// The indices follow the dropdown option order and must stay in step with the dictionary
		// in GetLanguageDropdownValue. Any unknown index gives an empty code.
		return index switch
		{
			0 => "EN", 
			1 => "FR", 
			2 => "DE", 
			3 => "ES", 
			4 => "PT", 
			5 => "IT", 
			6 => "NL", 
			7 => "RU", 
			8 => "JA", 
			9 => "CH", 
			10 => "KO", 
			11 => "TK", 
			12 => "AR", 
			_ => string.Empty, 
		};
	}

	private int GetFameDropdownValue(int minFame)
	{
		// Maps a stored minimum fame to its option index, so 1500 gives 3. Any unmatched value
		// falls back to option 0.
		switch (minFame)
		{
		case 0:
			return 0;
		case 400:
			return 1;
		case 800:
			return 2;
		case 1500:
			return 3;
		case 3000:
			return 4;
		case 6000:
			return 5;
		case 10000:
			return 6;
		case 18000:
			return 7;
		default:
			return 0;
		}
	}

	private int GetLanguageDropdownValue(string languageCode)
	{
		if (languageCodeToDropdownIndex == null)
		{
			languageCodeToDropdownIndex = new Dictionary<string, int>(13)
			{
				{ "EN", 0 },
				{ "FR", 1 },
				{ "DE", 2 },
				{ "ES", 3 },
				{ "PT", 4 },
				{ "IT", 5 },
				{ "NL", 6 },
				{ "RU", 7 },
				{ "JA", 8 },
				{ "CH", 9 },
				{ "KO", 10 },
				{ "TK", 11 },
				{ "AR", 12 }
			};
		}
		// A null or unlisted code gives 0, the EN option. For example, "RU" gives 7, and
		// GetLanguageCode(7) returns "RU".
		if (languageCode != null && languageCodeToDropdownIndex.TryGetValue(languageCode, out var value))
		{
			return value;
		}
		return 0;
	}
}
