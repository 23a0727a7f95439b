/*
 * A Unity panel for inspecting and editing one recovery record. RefreshContent decodes the
 * record's Base64 state into the GameData reached through UIRecoverySystemItem, then shows a
 * summary and the record's change log. Edit actions change that GameData and call ChangeMade,
 * which turns Save on and Send off until a save happens. Saving stores the serialized state, a
 * copy of the log and the HQ level on the record and clears its sent flag. Sending goes through a
 * confirmation popup to GFFOnlineManager, whose callback marks the record sent, and the parent
 * popup's rows are refreshed afterwards.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public partial class UIRecoveryEditPanel : MonoBehaviour, IRefreshContent {
	
	/// <summary>
	/// Every access returns UIRecoverySystemItem.gameDataTest, so edits here act on that object,
	/// not on a copy owned by this panel.
	/// </summary>
	private GameData gameData { get { return UIRecoverySystemItem.gameDataTest; } }
	
	[Serializable]
	private class OverviewBlock {
		public Text label1;
		public Text changeLogText;
	}
	[Serializable]
	private class ConfirmationPopup {
		public GameObject gameObject;
		public Text title;
		public Button button;
		public void Open(string msg, UnityAction callback) {
			gameObject.SetActive( true );
			title.text = msg;
			button.onClick.RemoveAllListeners();
			button.onClick.AddListener( callback );
		}
	}
	
	public void RefreshContent(object payload) {
		changeLog.Clear();
		data = (OnlineMessageRecoveryData)payload;
		
		// A reset record (empty Base64, CityLevel -1) skips decoding; any decoding exception is
		// swallowed so the panel still shows the record.
		if(data != null && (!String.IsNullOrEmpty(data.Base64) || data.CityLevel >= 0)) {
			try {
				gameData.Deserialize( data.Base64 );
				// The resource and orb managers are re-initialized only when both singletons
				// exist.
				if(GFFResourcesManager.Instance != null && OrbManager.Instance != null) {
					GFFResourcesManager.Instance.Initialize( gameData );
					OrbManager.Instance.Initialize( gameData );
				}
			}
			catch(Exception) {
			}
		}
		
		if(data != null) {
			overview.label1.text = string.Format( "{0}\n<color=#eaacfbff>Gems: {1}</color>", data.ToString(), gameData.resources[ResourceTypes.HARD_COIN.ToString()].ToString() );
			// A record from the service has no log yet (null), which counts as an empty one.
			changeLog = data.ChangeLog != null ? new List<string>( data.ChangeLog ) : new List<string>();
			
			RebuildChangeLog();
			
			//OVERVIEW
			sendButton.gameObject.SetActive( !data.WasSent );
			sentObj.gameObject.SetActive( data.WasSent );
		}
		
		// Loading a record always starts clean: Save off, Send on.
		anyChanges = false;
		saveButton.interactable = false;
		sendButton.interactable = true;
	}
	
	/// <summary>
	/// Every edit blocks Send until a save, so unsaved state cannot be sent.
	/// </summary>
	private void ChangeMade(string logStr = null, LogColor color = LogColor.None) {
		if(!String.IsNullOrEmpty(logStr)) {
			LogChange(logStr, color);
		}
		anyChanges = true;
		
		saveButton.interactable = true;
		sendButton.interactable = false;
	}
	
	private void LogChange(string logStr, LogColor color = LogColor.None) {
		
		if(color != LogColor.None) {
			// E.g. LogColor.Orange wraps "Training refreshed" as "<color=orange>Training
			// refreshed</color>".
			logStr = String.Format( "<color={0}>{1}</color>", color.ToString().ToLower(), logStr );
		}
		
		// Duplicates are checked after tagging, so the same text in another color is added again.
		if(!changeLog.Contains( logStr )) {
			changeLog.Add( logStr );
		}
		RebuildChangeLog();
	}
	
	private void RebuildChangeLog() {
		StringBuilder builder = new StringBuilder();
		for(int i = 0; i < changeLog.Count; i++) {
			builder.Append( changeLog[i] );
			// Newlines go only between entries, so the text has no trailing blank line.
			if(i < (changeLog.Count - 1)) {
				builder.Append( "\n" );
			}
		}
		overview.changeLogText.text = builder.ToString();
	}
	
	//EDITOR
	public void OnSaveButton() {
		if(!anyChanges) {
			return;
		}
		
		string newBase64 = null;
		try {
			newBase64 = gameData.Serialize(null);
		}
		catch(Exception) {
			newBase64 = null;
		}
		
		// If serialization throws or returns empty, the record is left alone, but the dirty state
		// below is still cleared.
		if(!String.IsNullOrEmpty(newBase64)) {
			data.d = newBase64;
			// The saved log is a separate list, so later edits to changeLog do not reach the
			// record.
			List<string> logCopy = new List<string>();
			for(int i = 0; i < changeLog.Count; i++) {
				logCopy.Add( String.Copy(changeLog[i]) );
			}
			data.ChangeLog = logCopy;
			data.HqLevel = gameData.GetHqLevel();
			
			data.WasSent = false;
			
			RefreshRows();
		}
		
		anyChanges = false;
		saveButton.interactable = false;
		sendButton.interactable = true;
		
		sentObj.SetActive( false );
		sendButton.gameObject.SetActive( true );
	}
	
	public void OnSendButton() {
		// CityLevel below zero lets a reset record with empty Base64 be sent.
		if(data != null && (!String.IsNullOrEmpty(data.Base64) || data.CityLevel < 0)) {
			confirmationPopup.gameObject.SetActive( true );
			confirmationPopup.title.text = "SEND";
			confirmationPopup.button.onClick.RemoveAllListeners();
			confirmationPopup.button.onClick.AddListener( OnSendConfirmation );
		}
	}
	
	public void OnCloseButton() {
		if(anyChanges) {
			confirmationPopup.Open( "UNSAVED CHANGES!", CloseNow );
		}
		else {
			CloseNow();
		}
	}
	
	public void OnRefreshTrainingButton() {
		for(int i = 0; i < gameData.fighters.Count; ++i) {
			FighterData fighterData = gameData.fighters[i];
			// Each fighter gets training 5 and a loss date one day after now, in UTC.
			fighterData.training = 5;
			fighterData.trainingLostDate = DateTime.UtcNow.AddDays(1);
		}
		
		ChangeMade( "Training refreshed", LogColor.Orange );
	}
	
	public void OnResetGameButton() {
		data.HqLevel = 0;
		data.CityLevel = -1;
		data.Fame = 0;
		data.Power = 0;
		string base64 = string.Empty;
		data.Base64 = base64;
		
		// The entry stays in the log, but the dirty state is cleared just below because the reset
		// writes straight to the record.
		ChangeMade( "Game reset!", LogColor.Red );
		
		data.WasSent = false;
		
		RefreshRows();
		
		anyChanges = false;
		saveButton.interactable = false;
		sendButton.interactable = true;
		
		sentObj.SetActive( false );
		sendButton.gameObject.SetActive( true );
	}
	
	private void CloseNow() {
		confirmationPopup.gameObject.SetActive( false );
		gameObject.SetActive( false );
	}
	
	//CONFIRMATION POPUP
	public void OnSendConfirmation() {
		confirmationPopup.gameObject.SetActive( false );
		// Listeners are dropped so a later use of the popup button does not run this send again.
		confirmationPopup.button.onClick.RemoveAllListeners();

		if(data != null && (!String.IsNullOrEmpty(data.Base64) || data.CityLevel < 0)) {
			// Send stays disabled while the request is pending; OnSnapshotSent re-enables it only
			// on failure.
			sendButton.interactable = false;
			GFFOnlineManager.Instance.SendRecoverySnapshot( data.PlayerID, data.Base64, data.HqLevel, data.Fame, data.Prestige, data.Power, data.Progress, data.CityLevel, data.Timestamp, OnSnapshotSent );
		}
	}
	
	private void RefreshRows() {
		// Rows refresh only when this panel sits under a UIRecoverySystemPopup.
		UIRecoverySystemPopup popup = GetComponentInParent<UIRecoverySystemPopup>();
		if(popup != null)
			popup.RefreshRows();
	}

	private void OnSnapshotSent(bool success) {
		if(success) {
			data.WasSent = true;
			sendButton.gameObject.SetActive(false);
			sentObj.gameObject.SetActive(true);
		} else {
			sendButton.interactable = true;
		}

		RefreshRows();
	}
}
