/*
 * Drives a form that creates a clan or edits the current one. OnEnable fills the fields from
 * Clan.Current, or blanks them when there is no clan, and OnClanNameChanged enables the submit
 * button only for a usable name. OnCreateButton reads the fields and calls the online manager's
 * create or modify method, then restores the button in the callback. Setup runs once and loads the
 * current banner. Open takes banner data and shows the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class UICreateClan : MonoBehaviour
{
	#region UNITY

	private void Start()
	{
		if (!isSetup) Setup();
	}

	private void OnEnable()
	{
		hasClan = (Clan.Current != null);
		cancelButtonRoot.SetActive(hasClan);
		createButtonText.text = (!hasClan ? "CREATE" : "APPLY");
		nameInput.text = (!hasClan ? string.Empty : Clan.Current.teamName);
		descriptionInput.text = (!hasClan ? string.Empty : Clan.Current.description);
		// Permission index 0 means open and 1 means closed, and a new clan defaults to open.
		permissionDropdown.value = (hasClan ? Clan.Current.isOpen ? 0 : 1 : 0);
		minFameDropdown.value = (!hasClan ? 0 : GetFameDropdownValue(Clan.Current.minFame));
		languageDropdown.value = (!hasClan ? 0 : GetLanguageDropdownValue(Clan.Current.language));
	}

	#endregion
	#region PUBLIC

	public void OnClanNameChanged(string str)
	{
		// Blank or space-only names disable submission: "  " becomes "" here. The stored name has
		// every '#' removed.
		createButton.interactable = !string.IsNullOrEmpty(str.Replace(" ", string.Empty));
		clanName = str.Replace("#", string.Empty);
		createButtonText.color = (createButton.interactable ? new Color(createButtonText.color.r, createButtonText.color.g, createButtonText.color.b, 1f) : new Color(createButtonText.color.r, createButtonText.color.g, createButtonText.color.b, 0.15f));
	}

	public void OnCreateButton()
	{
		// The button stays disabled until the server callback runs, which blocks repeated
		// submissions.
		createButton.interactable = false;

		createButtonText.color = new Color(createButtonText.color.r, createButtonText.color.g, createButtonText.color.b, 0.15f);

		string description = descriptionInput.text;
		string language = GetLanguageCode(languageDropdown.value);
		bool isOpen = permissionDropdown.value == 0;
		// Index 0 means no minimum. Other entries are read from the caption's number, so "500"
		// gives 500.
		int minFame = (minFameDropdown.value != 0 ? Int32.Parse(minFameDropdown.captionText.text) : 0);

		if (Clan.Current == null)
		{
			GFFOnlineManager.Instance.CreateClan(clanName, description, bannerBase64, isOpen, minFame, language, (teamId, success) =>
			{
				createButton.interactable = true;
				createButtonText.color = new Color(createButtonText.color.r, createButtonText.color.g, createButtonText.color.b, 1f);
				UIClan.GetMyClanAndRefresh();
			});
		}
		else
		{
			GFFOnlineManager.Instance.ModifyClanData(Clan.Current.teamId, clanName, description, bannerBase64, isOpen, minFame, language, (success) =>
			{
				createButton.interactable = true;
				createButtonText.color = new Color(createButtonText.color.r, createButtonText.color.g, createButtonText.color.b, 1f);
				UIClan.GetMyClanAndRefresh();
			});
		}
	}

	public void OnEditBannerButton()
	{
		gameObject.SetActive(false);
		bannerEditPanel.gameObject.SetActive(true);
	}

	public void Open(string data)
	{
		if (!isSetup) Setup();


		bannerBase64 = data;
		clanBanner.RefreshContent(bannerBase64, 0);
		gameObject.SetActive(true);

		// For an existing clan, the new banner is submitted at once along with the current form
		// values.
		if (hasClan)
		{
			UIClanPopup.skipNextRefresh = true;
			OnCreateButton();
		}
	}

	#endregion
	#region PRIVATE

	private void Setup()
	{
		if (Clan.HasClan)
		{
			bannerBase64 = Clan.Current.bannerBase64;
		}

		clanBanner.RefreshContent(bannerBase64, 0);

		isSetup = true;
	}

	#endregion

	/// <summary>
	/// Index 1 to 4 gives a code, and any other index gives an empty string. This is the inverse of
	/// GetLanguageDropdownValue.
	/// </summary>
	private string GetLanguageCode(int index)
	{
		switch (index)
		{
			case 1:
				return "EN";
			case 2:
				return "FR";
			case 3:
				return "DE";
			case 4:
				return "ES";
		}

		return string.Empty;
	}

	/// <summary>
	/// Values not listed map to index 0, so 300 gives 0.
	/// </summary>
	private int GetFameDropdownValue(int minFame)
	{
		switch (minFame)
		{
			case 100:
				return 1;
			case 250:
				return 2;
			case 500:
				return 3;
			case 1000:
				return 4;
			case 1500:
				return 5;
			case 2000:
				return 6;
			case 2500:
				return 7;
		}

		return 0;
	}
	private int GetLanguageDropdownValue(string languageCode)
	{
		switch (languageCode)
		{
			case "EN":
				return 1;
			case "FR":
				return 2;
			case "DE":
				return 3;
			case "ES":
				return 4;
		}
		return 0;
	}
}
