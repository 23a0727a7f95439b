/*
 * Shows an offer to restore saved progress, taking its recovery data from the message's extra
 * payload and filling labels with city level, HQ level, fame, prestige, power and a local full
 * date-time. The action button first test-parses the Base64 save into a throwaway GameData. Only
 * if that succeeds does it consume the message online, and only on server success does it replace
 * the live game data and mark the action done. A negative city level with empty Base64 means
 * resetting to a fresh game rather than restoring.
 */
using System;

using System.Globalization;

using GameSparks.RT;

using UnityEngine;
using UnityEngine.UI;

public class OnlineMessageRestore : OnlineMessageAbstract {
	public Text cityLevelText;
	public Text levelText;
	public Text fameText;
	public Text prestigeText;
	public Text powerText;
	public Text dateText;
	public Image prestigeImage;
	public GameObject prestigeSpacing;
	public GameObject[] hideWhenConsumed;
	public RebornButton actionButton;

	/// <summary>
	/// Stays null when the message has no extra payload; it is assigned only in Initialize.
	/// </summary>
	private OnlineMessageRecoveryData data;

	public override void Initialize(OnlineMessage messageObj) {
		base.Initialize(messageObj);

		if (messageObj != null && messageObj.extra != null) {
			data = (OnlineMessageRecoveryData)messageObj.extra;

			if (data != null) {

				// Displayed as CityLevel + 1, so a stored 4 shows as 5.
				cityLevelText.text = (data.CityLevel + 1).ToString();
				levelText.text = data.HqLevel.ToString();
				fameText.text = data.Fame.ToString();
				prestigeText.text = data.Prestige.ToString();
				powerText.text = data.Power.ToString();

				DateTime dateTime = GameSparksManager.EpochToDateTime(data.Timestamp);
				DateTime localDateTime = dateTime.ToLocalTime();
				dateText.text = localDateTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern);

				// A prestige of zero or less hides the prestige text, icon and spacer together.
				prestigeText.gameObject.SetActive(data.Prestige > 0);
				prestigeImage.gameObject.SetActive(data.Prestige > 0);

				prestigeSpacing.SetActive(data.Prestige > 0);

				for (int i = 0; i < hideWhenConsumed.Length; i++) {
					hideWhenConsumed[i].SetActive(!messageObj.actionPerformed);
				}
			}
		}

		actionButton.OnClickEvent +=
			OnActionButton;
		actionButton.interactable = !messageObj.actionPerformed;
		Invoke("HideMessage", 0.2f);
	}

	public override void OnDestroy() {
		actionButton.OnClickEvent -=
			OnActionButton;
	}

	private void OnActionButton(GameObject source) {

		GameData tempGameData = new GameData();
		bool deserializeResult = true;
		string errorMessage;

		// Empty Base64 with a negative city level is the reset case; there is nothing to parse, so
		// it counts as valid.
		if (string.IsNullOrEmpty(data.Base64) && data.CityLevel < 0) {
			deserializeResult = true;
		}
		else {
			try {
				// Any exception counts as failure, so a bad save shows a loading error and the
				// message is never consumed.
				deserializeResult = tempGameData.Deserialize(data.Base64);
			}
			catch (Exception) {
				deserializeResult = false;
			}
		}

		if (deserializeResult) {
			GFFOnlineManager.Instance.ConsumeMessage(onlineMessage.id,
				(success) => {

					if (success) {
						RestoreGameData();
						PerformAction();
					}
					else {
						ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("GENERAL_CONNECTION_ERROR"));
					}
				}
			);
		}
		else {
			if (ErrorMessageManager.Instance != null) {
				errorMessage = RebornLocalization.Get("ERROR_PROBLEM_LOADING_DATA");
				ErrorMessageManager.Instance.ShowError(errorMessage);
			}
		}
	}

	private void RestoreGameData() {
		if (data != null) {
			// All windows are closed before the game data they display is replaced.
			GFFWindow.CloseAll(null);

			if (data.CityLevel < 0 && string.IsNullOrEmpty(data.Base64)) {
				// Reset path: a fresh GameData overwrites the local save, then user info,
				// analytics, resources, orbs, HUD and savings are reset before saving is
				// re-enabled, uploaded and the game restarted from Splash.
				GameFSM.gameData = LocalSaveGame<GameData>.OverwriteData(new GameData());
				GameFSM.userSaveGame.GetUserInfo().ResetForOnline();
				EventTracker.Instance.ResetAnalyticsData();
				GFFResourcesManager.Instance.ResetAll();
				OrbManager.Instance.ResetAll();
				if (CityHud.Instance != null) {
					CityHud.Instance.Init(GameFSM.userSaveGame.GetUserInfo());
					CityHud.Instance.xpBar.ManualUpdate(0, true);
					CityHud.Instance.fame.text = "0";
					CityHud.Instance.prestige.text = "0";
				}
				if (HardCoinsSavingsController.Instance != null) {
					HardCoinsSavingsController.Instance.Reset();
				}
				GameFSM.Instance.EnableSaveGame = true;

				SaveGameManager.Instance.SaveGameAndUpload("MAINTENANCE", null);
				GameFSM.Instance.RestartGame("Splash");
			}
			else {
				GameData.DeserializeAndReload(data.Base64);
			}
		}
	}

	public override void PerformAction() {
		base.PerformAction();
		actionButton.interactable = !onlineMessage.actionPerformed;
	}
}
