/*
 * Runs the maintenance start screen. OnEnable restores server mode and write mode from PlayerPrefs
 * into the global settings and their toggles, and the toggle handlers save any change.
 * OnStartButton strips spaces from the typed ID, locks the screen through SetInitState and calls
 * GameFSM.DoMaintenance. Update then polls GameFSM's result flags each frame. On success it saves
 * the ID as the last user; on failure it unlocks the screen and shows the message.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public partial class MaintenanceV2 : MonoBehaviour {

	[Header("Init")]
	public InputField inputForId;
	public Button startButton;
	public Text initialisingText;
	public Text lastUserText;
	public Button lastUserButton;

	public Text errorText;

	[Header("Server Set-up")]
	public Toggle previewToggle;
	public Toggle liveToggle;
	public Toggle randToggle;

	[Header("Write Set-up")]
	public Toggle writeToggle;
	public Toggle readOnlyToggle;
	public Text editWarningText;
	public Text readOnlyWarningText;

	/// <summary>
	/// True from a valid start press until a failure is seen; it switches Update from button checks
	/// to result polling.
	/// </summary>
	bool initStarted;
	/// <summary>
	/// The space-stripped ID that was sent, kept so it can be saved as the last user on success.
	/// </summary>
	string userID;

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void OnEnable()
	{
		// Set server toggles initial state (Preview by default)
		GameSparksSettings.PreviewBuild = PlayerPrefs.GetInt("MaintenanceServerMode", 0) <= 0;

		// Load and set toggles if have previously ran the script
		GFFOnlineManager.MaintenanceWriteEnabled = PlayerPrefs.GetInt("MaintenanceWriteEnabled", 1) > 0;

		// Check for last used Id
		string lastUserID = PlayerPrefs.GetString("MaintenanceLastUserID", null);
		// Both a missing key and an empty string count as no last user.
		bool hasLastUserID = !string.IsNullOrEmpty(lastUserID);

		// A stored MaintenanceServerMode of 0, or no stored value, means preview, and 1 means
		// live, the same mapping SetPreviewMode writes. Each pair of toggles is set to opposite
		// states.
		previewToggle.isOn = GameSparksSettings.PreviewBuild;
		liveToggle.isOn = !GameSparksSettings.PreviewBuild;

		writeToggle.isOn = GFFOnlineManager.MaintenanceWriteEnabled;
		readOnlyToggle.isOn = !GFFOnlineManager.MaintenanceWriteEnabled;

		// Set warnings initial state
		editWarningText.enabled = GFFOnlineManager.MaintenanceWriteEnabled;
		readOnlyWarningText.enabled = !GFFOnlineManager.MaintenanceWriteEnabled;

		// With no saved ID, the label shows a placeholder and the button is disabled, so
		// OnLastUserButton cannot copy the placeholder into the field.
		lastUserText.text = hasLastUserID ? lastUserID : "Last User ID";
		lastUserButton.interactable = hasLastUserID;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void Update()
    {
		bool interactable = false;

		if (!initStarted)
		{
			interactable = true;
			// Disable start button if no Id
			if (string.IsNullOrEmpty(inputForId.text)) interactable = false;

			// Assigns only on change, so the button is not written every frame.
			if (startButton.interactable != interactable) startButton.interactable = interactable;
		}
		else
		{
			// GameFSM sets these flags; SetInitState(true) clears them before each run, so a
			// result from an earlier run is not read.
			if (GameFSM.initSuccess)
			{
				SetLastUser(userID);
			}
			else if (GameFSM.initFailed)
			{
				// Unlocks the screen and shows the start button again. The error label is hidden
				// when the message is null or empty.
				SetInitState(false);
				errorText.text = GameFSM.initFailedMessage;
				errorText.enabled = !string.IsNullOrEmpty( GameFSM.initFailedMessage );
			}
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void OnStartButton()
    {
		// Remove whitespaces from the entered Id
		userID = inputForId.text.Replace(" ", string.Empty  );
		// Writes the cleaned ID back so the field shows exactly what is sent.
		inputForId.text = userID;

		// Check for errors in writing
		if (string.IsNullOrEmpty(userID))
		{
			errorText.text = "ERROR: User ID was empty!";
			errorText.enabled = true;
		}
		else
		{
			// Must come before DoMaintenance so the old result flags are cleared first.
			SetInitState(true);
			GameFSM.Instance.DoMaintenance(this.userID );
		}

	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void OnLastUserButton()
	{
		inputForId.text = lastUserText.text;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void OnTogglePreviewMode(bool state)
	{
		// Each of these handlers acts only when its toggle turns on; the off event of the other
		// toggle in the pair does nothing.
		if (state) SetPreviewMode(true);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void OnToggleLiveMode(bool state)
	{
		if (state) SetPreviewMode(false);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void OnToggleWriteMode(bool state)
	{
		if (state) SetWriteMode(true);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void OnToggleReadOnlyMode(bool state)
	{
		if (state) SetWriteMode(false);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void SetPreviewMode(bool state)
	{
		// Stored and used on game shutdown
		GameSparksSettings.PreviewBuild = state;

		// Store
		PlayerPrefs.SetInt("MaintenanceServerMode", state ? 0 : 1  );
		// Saves to disk now instead of waiting for the application to quit.
		PlayerPrefs.Save();
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void SetWriteMode(bool state)
	{
		// Stored and used on game shutdown
		GFFOnlineManager.MaintenanceWriteEnabled = state;

		// This will handle warnings
		editWarningText.enabled = state;
		readOnlyWarningText.enabled = !state;

		// Store
		PlayerPrefs.SetInt("MaintenanceWriteEnabled", state ? 1 : 0  );
		// Preview and write mode are each saved as 1 or 0, but with opposite meaning: write mode
		// on is 1, preview on is 0.
		PlayerPrefs.Save();
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void SetLastUser(string userID)
	{
		// An empty ID is not stored, so the previous last user is kept.
		if (string.IsNullOrEmpty( userID)) return;

		// Store - it was working, so store it as last used
		PlayerPrefs.SetString("MaintenanceLastUserID", userID);

		// Store
		PlayerPrefs.Save();
	}


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void SetInitState(bool state)
	{
		// The CanvasGroup is optional; when present, turning off blocksRaycasts stops pointer
		// input on this screen while init runs.
		CanvasGroup canvasGroup = GetComponent<CanvasGroup>();

		// Set flag and initialising texts
		initStarted = state;
		initialisingText.enabled = state;

		// Set canvasgroup flag
		if (canvasGroup != null) canvasGroup.blocksRaycasts = !state;

		// Toggle start button
		startButton.gameObject.SetActive(! state);

		// Reset any error status
		if (state)
		{
			// Remove all other values
			GameFSM.initFailed = false;
			GameFSM.initSuccess = false;
			GameFSM.initFailedMessage = null;
			errorText.enabled = false;
		}
	}

}
