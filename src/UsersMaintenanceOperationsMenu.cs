/*
 * Drives an admin-facing menu that acts on one targeted user's save data and online account. Start
 * wires the buttons and picks which block, unblock, save, upload and reset controls are visible
 * from the global maintenance flag and the target's own maintenance state. RefreshContent fills
 * the labels from GameFSM and GFFOnlineManager, and Update runs it again whenever GameFSM's
 * InitCount rises. Update also locks the whole canvas while the boot sequence runs. Long
 * operations such as applying changes and copying another player run as coroutines that poll flags
 * set by asynchronous callbacks, one frame at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using UObject = UnityEngine.Object;
using GameSparks.Api.Responses;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using GameSparks.Core;

public partial class UsersMaintenanceOperationsMenu : MonoBehaviour, IRefreshContent
{	
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void Awake()
	{
		// Cached so Update can toggle every child control at once; GetComponent returns null when
		// the component is missing from this GameObject, and Update would then fail on first use.
		m_canvasGroup = GetComponent<CanvasGroup>();
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void Start()
	{
		// Starts hidden, so the window appears only when a listener or the copy coroutine opens
		// it.
		confirmationWindow.Close(false);

		blockPlayerButton.onClick.AddListener( () => { BlockPlayerButtonListener(); });
		unblockPlayerButton.onClick.AddListener( () => { UnblockPlayerButtonListener(); });
		saveGameButton.onClick.AddListener( () => { SaveGameButtonListener(); });
		uploadNowButton.onClick.AddListener( () => { UploadNowButtonListener();});
		resetGamebutton.onClick.AddListener( () => { ResetGamebuttonListener(); } );
		logOutButton.onClick.AddListener( () => { LogOutButtonListener(); } );
		// The copy listener is an iterator, so it must go through StartCoroutine; calling it
		// directly would only create the enumerator and run none of its body.
		copyFromButton.onClick.AddListener( () => { StartCoroutine(CopyFromButtonListener()); } );
		
		// This button does no work itself; it only reveals the overwrite panel.
		overwriteSavegamesButton.onClick.AddListener( () => { overwriteSaveGamesPanel.SetActive(true);});

		// Example: admin maintenance on and target already blocked shows Unblock only; maintenance
		// on and target not blocked shows an interactable Block; maintenance off shows Block but
		// leaves it non-interactable.
		bool isUnderMaintenance = GFFOnlineManager.PerformingMaintenance && GameFSM.userSaveGame.GetUserInfo().IsUnderMaintenance();
		unblockPlayerButton.gameObject.SetActive(isUnderMaintenance);
		blockPlayerButton.gameObject.SetActive(!isUnderMaintenance);

		blockPlayerButton.interactable = GFFOnlineManager.PerformingMaintenance && !GameFSM.userSaveGame.GetUserInfo().IsUnderMaintenance();
		logOutButton.interactable = GFFOnlineManager.PerformingMaintenance;

		// The write buttons show for an ordinary session or a blocked target, and are hidden only
		// while an admin views a user who is not blocked.
		saveGameButton.gameObject.SetActive(!GFFOnlineManager.PerformingMaintenance || isUnderMaintenance);
		uploadNowButton.gameObject.SetActive(!GFFOnlineManager.PerformingMaintenance || isUnderMaintenance);
		resetGamebutton.gameObject.SetActive(!GFFOnlineManager.PerformingMaintenance || isUnderMaintenance);

		// The payload is never read by RefreshContent, so null is enough.
		RefreshContent(null);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void OnApplicationQuit()
	{
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void Update()
	{
		// m_disabledButtons makes the disable run once per boot sequence, recording a re-enable
		// time 0.75 s after the sequence was first seen running.
		if(GameFSM.Instance.InitBoostrapRunning)
		{
			if(!m_disabledButtons)
			{				
				m_disabledButtons = true;
				m_canvasGroup.interactable = false;
				// Unscaled time keeps the delay running even when timeScale is zero.
				m_enableButtonsAt = Time.unscaledTime + 0.75f;
			}
		}
		else if(m_disabledButtons && Time.unscaledTime >= m_enableButtonsAt)
		{
			m_disabledButtons = false;
			m_canvasGroup.interactable = true;
		}

		// Each rise in InitCount triggers exactly one refresh, which re-reads the possibly
		// replaced user save.
		if(GameFSM.Instance.InitCount > initCount)
		{
			initCount = GameFSM.Instance.InitCount;
			RefreshContent(null);
		}
	}

	/// <summary>
	/// Refreshes the content.	
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void RefreshContent(object payload)
	{
		// The admin layout shows both ids and allows Apply only with a target id and write access;
		// outside maintenance the next block swaps in a plain user-id label and disables Apply
		// regardless.
		string targetedUserIdStr = GameFSM.userSaveGame.user.GetUserId();
		loggedAsText.text = string.Format("Admin ID:\t<b>{0}</b>\nUser ID:\t\t<b><color=#55ffffff>{1}</color></b>", GameFSM.adminId, targetedUserIdStr);
		applyChangesButton.interactable = !string.IsNullOrEmpty(targetedUserIdStr) && GFFOnlineManager.MaintenanceWriteEnabled;

		if (!GFFOnlineManager.PerformingMaintenance)
		{
			loggedAsText.text = string.Format("User ID: <b>{0}</b>", targetedUserIdStr);
			applyChangesButton.interactable = false;
		}

		// DateTime.MinValue serves as the never-seen marker and is shown as N/A.
		lastSeenText.text = string.Format("Last Seen: <b>{0}</b>", GFFOnlineManager.Instance.LastSeenMaintenance == DateTime.MinValue ? "N/A" : GFFOnlineManager.Instance.LastSeenMaintenance.ToString());		
		// True flags render as a coloured T, false ones as a plain F.
		multideviceText.text = string.Format("Multi Device: <b>{0}</b>", !GameFSM.Instance.MultiDeviceMode ? "F" : "<color=#55ff55ff>T</color>");
		deviceChangedText.text = string.Format("Changed: <b>{0}</b>", !GameFSM.Instance.HasDeviceChanged ? "F" : "<color=#55ff55ff>T</color>");
		bannedText.text = string.Format("Banned: <b>{0}</b>", !GameFSM.userSaveGame.user.IsBanned() ? "F" : "<color=#55ff55ff>T</color>");

		versionText.text = string.Format("Version: <b>{0}</b>", GameFSM.gameData.gameVersion);

		// Both lookups answer asynchronously and independently; a failure writes the raw JSON
		// error to errorText and leaves that label as it was.
		GFFOnlineManager.Instance.GetCreationDate((_creationDate, _response) => 
		{
			if (_response.HasErrors)
			{
				errorText.text = _response.Errors.JSON;
				return;
			}

			creationDateText.text = string.Format("Created: <b>{0}</b>", _creationDate);
		});
	   
		GFFOnlineManager.Instance.GetPlayerCountry((_country, _response) =>
		{
			if (_response.HasErrors)
			{
				errorText.text = _response.Errors.JSON;
				return;
			}

			countryText.text = string.Format("Country: <b>{0}</b>", _country);
		});
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void BlockPlayerButtonListener()
	{
		// Read before the request so the backup filename uses these values; example: id abc and
		// name Bob give the backup name abc_Bob.
		string maintenanceID = GameFSM.userSaveGame.user.GetUserId();
		string userName = GameFSM.userSaveGame.user.GetUserName();
		GFFOnlineManager.Instance.SetMaintenanceMode(true, false, maintenanceID, (_response) =>
		{
			if(_response.HasErrors)
			{
				errorText.text = _response.Errors.JSON;
				return;
			}

			// On success the menu switches to the blocked layout and writes a local backup of the
			// current save; on failure only errorText changes.
			unblockPlayerButton.gameObject.SetActive(true);
			saveGameButton.gameObject.SetActive(true);
			uploadNowButton.gameObject.SetActive(true);
			resetGamebutton.gameObject.SetActive(true);
			string filename = string.Format("{0}_{1}", maintenanceID, userName);
			SaveGameManager.Instance.SaveMaintenanceBackup(filename);
			blockPlayerButton.gameObject.SetActive(false);
		});
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void UnblockPlayerButtonListener()
	{
		// Mirror of blocking: on success the write buttons hide and Block returns; on failure the
		// layout stays unchanged.
		GFFOnlineManager.Instance.SetMaintenanceMode(false, false, GameFSM.userSaveGame.user.GetUserId(), (_response) =>
		{
			if(_response.HasErrors)
			{
				errorText.text = _response.Errors.JSON;
				return;
			}

			blockPlayerButton.gameObject.SetActive(true);
			unblockPlayerButton.gameObject.SetActive(false);
			saveGameButton.gameObject.SetActive(false);
			uploadNowButton.gameObject.SetActive(false);
			resetGamebutton.gameObject.SetActive(false);
		});
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void SaveGameButtonListener()
	{
		// Outside maintenance the save runs at once; in maintenance it needs confirmation, and
		// cancelling does nothing.
		if (!GFFOnlineManager.PerformingMaintenance)
		{
			ActivateSaveAndDeactivate();
			return;
		}

		confirmationWindow.Open((_confirmSave) =>
		{
			if (_confirmSave)
			{
				ActivateSaveAndDeactivate();
			}			
		}, "MAINTENANCE_SAVE_CONFIRMATION_TITLE", "MAINTENANCE_SAVE_CONFIRMATION_BODY");
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	protected void ActivateSaveAndDeactivate()
	{
		// Saving is switched on only around the synchronous ForceLocalSave and switched off right
		// after it.
		GameFSM.Instance.EnableSaveGame = true;
		if (GFFOnlineManager.PerformingMaintenance)
		{
			// In maintenance the user info carries the forced maintenance update flag into the
			// save.
			GameFSM.userSaveGame.GetUserInfo().forceMaintenanceUpdate = true;
		}

		SaveGameManager.Instance.ForceLocalSave();
		GameFSM.Instance.EnableSaveGame = false;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void UploadNowButtonListener()
	{
		if (!GFFOnlineManager.PerformingMaintenance)
		{
			ActivateUploadAndDeactivate();
			return;
		}

		confirmationWindow.Open((_confirmUpload) =>
		{
			if (_confirmUpload)
			{
				ActivateUploadAndDeactivate();
			}
		}, "MAINTENANCE_UPLOAD_CONFIRMATION_TITLE", "MAINTENANCE_UPLOAD_CONFIRMATION_BODY");	
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void ActivateUploadAndDeactivate()
	{
		// Unlike the local save, the upload finishes later, so saving stays enabled until
		// UploadCompleteHandler fires.
		GameFSM.Instance.EnableSaveGame = true;
		if (GFFOnlineManager.PerformingMaintenance)
		{
			GameFSM.userSaveGame.GetUserInfo().forceMaintenanceUpdate = true;
		}

		SaveGameManager.SaveGameHandler saveGameHandler = null;
		// Declared null first so the lambda can refer to itself and unsubscribe, making it run for
		// a single completion.
		saveGameHandler = (_success) =>
		{
			SaveGameManager.Instance.UploadCompleteHandler -= saveGameHandler;
			GameFSM.Instance.EnableSaveGame = false;
		};

		SaveGameManager.Instance.UploadCompleteHandler -= saveGameHandler;
		SaveGameManager.Instance.UploadCompleteHandler += saveGameHandler;

		// Both this menu's upload button and the copy flow reach this call; ApplyChangesCoroutine
		// instead passes the target id directly.
		SaveGameManager.Instance.SaveGameAndUpload("MaintenanceUploadAndDeactivate", null);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void ResetGamebuttonListener()
	{
		if (!GFFOnlineManager.PerformingMaintenance)
		{
			// Outside maintenance the reset runs without confirmation.
			ResetGame(false);
			return;
		}

		confirmationWindow.Open((_confirmReset) =>
		{
			if (_confirmReset)
			{
				ResetGame(false);
			}
		}, "MAINTENANCE_RESET_CONFIRMATION_TITLE", "MAINTENANCE_RESET_CONFIRMATION_BODY");
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void LogOutButtonListener()
	{
		// Logging out reloads the maintenance scene rather than changing any account state here.
		SceneLoader.LoadScene("UsersMaintenanceScene", false, null);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void PurgeButtonListener()
	{
		GFFOnlineManager.Instance.PurgeSystemUploadedFiles();
	}
	
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void ApplyChangesButtonListener()
	{
		// Both guards return silently and leave the Apply button as it is.
		if (!GFFOnlineManager.PerformingMaintenance)
		{
			return;
		}
		
		string playerID = GameFSM.userSaveGame.user.GetUserId();
		if (string.IsNullOrEmpty(playerID))
		{
			return;
		}

		// The button is disabled before the coroutine starts, so a second click cannot launch a
		// parallel run; FinishApplyChanges re-enables it.
		StartApplyChanges();

		StartCoroutine(ApplyChangesCoroutine(playerID));
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void SerializeButtonListener ()
	{

	}


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void CreateClanButtonListener()
	{
		GFFOnlineManager.Instance.CreateClan("Test Clan", (_teamID, _success) =>
		{
			if (_success)
			{
			}
		});
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void JoinClanButtonListener()
	{
		GFFOnlineManager.Instance.JoinClan("59c377427aadbb051b57c20b", (_success, _errors) =>
		{
			if (_success)
			{
				
			}
		});
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void LeaveClanButtonListener()
	{
		GFFOnlineManager.Instance.LeaveClan("59c377427aadbb051b57c20b", (_success) =>
		{
			if (_success)
			{
			}
		});
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void KickButtonListener()
	{
		string targetPlayerId = "59afe7f3d23ed20500c138aa";
		GFFOnlineManager.Instance.KickPlayerFromClan("59c377427aadbb051b57c20b", targetPlayerId, (_success) => 
		{

		});
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void GetMyClan()
	{
		GFFOnlineManager.Instance.GetMyClan((clan, success) => 
		{
			if (clan != null && success)
			{
				// Only a non-null clan with a successful response replaces Clan.Current; any other
				// result leaves it unchanged.
				Clan.Current = clan;
			}
			else if(clan == null)
			{

			}
		});
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	IEnumerator ApplyChangesCoroutine(string playerID)
	{
		// These locals are captured by the callback closure; the coroutine polls them each frame.
		bool isFinished = false, success = false;
		string errorStr = null;

		// User info is uploaded under the online manager's UserMaintenanceID.
		GFFOnlineManager.Instance.UploadUserInfo(GameFSM.userSaveGame.user, (response) =>
		{
			isFinished = true;
			success = !response.HasErrors;
			if (!success)
			{
				errorStr = "Failed to upload user info: " + response.Errors.JSON;
			}
		}, GFFOnlineManager.Instance.UserMaintenanceID);
		
		// Wait until the upload is finished
		while (!isFinished)
		{
			// The loop ends only when the callback sets isFinished.
			yield return new WaitForEndOfFrame();
		}

		if (success)
		{
			// Game data is uploaded only after user info succeeded, and the coroutine waits for
			// IsSaving to clear before finishing.
			SaveGameManager.Instance.SaveGameAndUpload("Maintenance", playerID);
			while (SaveGameManager.Instance.IsSaving)
			{
				yield return new WaitForEndOfFrame();
			}
		}

		// errorStr stays null on success, so FinishApplyChanges writes a message only for a failed
		// upload.
		FinishApplyChanges(success, errorStr);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void StartApplyChanges()
	{
		errorText.text = string.Empty;
		applyChangesButton.interactable = false;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void FinishApplyChanges(bool success, string errorStr)
	{
		applyChangesButton.interactable = true;
		// A failure without a message leaves errorText as StartApplyChanges cleared it.
		if(!success && !string.IsNullOrEmpty(errorStr))
		{
			errorText.text = errorStr;
		}		
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void ResetGame(bool _quit)
	{		
		// Order: fresh game data, disconnect, reset user info, analytics, resources and orbs, then
		// enable saving and save so the reset state is written before the active scene restarts.
		GameFSM.gameData = LocalSaveGame<GameData>.OverwriteData(new GameData());

		GFFOnlineManager.Instance.Disconnect();

		GameFSM.userSaveGame.GetUserInfo().ResetForOnline();
		EventTracker.Instance.ResetAnalyticsData();

		GFFResourcesManager.Instance.ResetAll();
		OrbManager.Instance.ResetAll();

		GameFSM.Instance.EnableSaveGame = true;
		SaveGameManager.Instance.SaveGame();

		Scene activeScene = SceneManager.GetActiveScene();
		// Restarts with the current scene's name, so the menu reloads in the same scene.
		GameFSM.Instance.RestartGame(activeScene.name);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public IEnumerator CopyFromButtonListener()
	{
		// The source id comes from the input field and the target is the current user; the
		// source's maintenance state is fetched first.
		string fromPlayerID = copyFromInput.text;
		string toPlayerId;
		bool sourcePlayerMaintenanceRetrieved = false, sourcePlayerUnderMaintenance = false;
		
		toPlayerId = GameFSM.userSaveGame.user.GetUserId(false);
		sourcePlayerUnderMaintenance = false;
		sourcePlayerMaintenanceRetrieved = false;
		GFFOnlineManager.Instance.GetMaintenanceMode(fromPlayerID, (_maintenance, _responseMaintenance) =>
		{
			sourcePlayerUnderMaintenance = _maintenance;
			sourcePlayerMaintenanceRetrieved = true;
		});

		// Waits only on the retrieved flag; the lookup's response errors are not inspected.
		while (!sourcePlayerMaintenanceRetrieved)
		{
			yield return new WaitForEndOfFrame();
		}

		// Copying needs both admin maintenance and a blocked source; the else branch reports the
		// source first, so when both are off the source message is shown.
		if (GFFOnlineManager.PerformingMaintenance && sourcePlayerUnderMaintenance)
		{
			bool confirmationWindowClosed = false;
			bool doMaintenance = false;

			// Opened without title or body keys, unlike the save, upload and reset prompts.
			confirmationWindow.Open((_confirmSave) =>
			{
				doMaintenance = _confirmSave;
				confirmationWindowClosed = true;
			});

			while (!confirmationWindowClosed)
			{
				yield return new WaitForEndOfFrame();
			}

			// Cancelling ends the coroutine with nothing changed.
			if (!doMaintenance)
			{
				yield break;
			}

			// An empty or null source id skips the copy silently after confirmation.
			if (fromPlayerID != string.Empty && fromPlayerID != null)
			{
				bool userInfoDownloaded = false, gameDataDownloaded = false;
				bool error = false;

				UserInfo fromPlayeUserInfo = null;
				GameData fromPlayerGameData = null;
				
				UserInfo thisUserInfo = GameFSM.userSaveGame.GetUserInfo();

				GFFOnlineManager.Instance.DownloadUserInfo((_userInfo, _success) =>
				{
					if (_success)
					{
						UserLocalData userLocalData = new UserLocalData();
						userLocalData.SetUserInfo(_userInfo);
						// A local copy of the source's user info is written before anything is
						// overwritten.
						SaveFile(fromPlayerID, toPlayerId, userLocalData);

						fromPlayeUserInfo = _userInfo;

						if (GFFOnlineManager.PerformingMaintenance)
						{
							fromPlayeUserInfo.forceMaintenanceUpdate = true;
						}
					}
					else
					{
						errorText.text = "Error download user info";
						error = true;
					}

					userInfoDownloaded = true;
				}, fromPlayerID);

				while (!userInfoDownloaded)
				{
					yield return new WaitForEndOfFrame();
				}

				// A failed user-info download stops here; errorText already holds the message.
				if (error)
				{
					yield break;
				}

				// Game data is fetched by the source's upload id; DownloadAndSaveFile also saves a
				// local copy before calling back, and the assignment inside the condition records
				// whether it failed.
				DownloadAndSaveFile<GameData>(fromPlayerID, toPlayerId, fromPlayeUserInfo.gameDataUploadId, (_uploadedResponse, _gameData) =>
				{
					gameDataDownloaded = true;
					if ((error = _uploadedResponse.HasErrors) == false)
					{
						fromPlayerGameData = _gameData;
					}
				});

				while (!gameDataDownloaded)
				{
					yield return new WaitForEndOfFrame();
				}

				if (error)
				{
					yield break;
				}

				// Only a non-empty upload id replaces the current user's one.
				if (!string.IsNullOrEmpty(fromPlayeUserInfo.gameDataUploadId))
				{
					thisUserInfo.gameDataUploadId = fromPlayeUserInfo.gameDataUploadId;
				}
				
				if (fromPlayeUserInfo != null && fromPlayerGameData != null)
				{
					//IMPORTANT: Need to become the device of the user we are copying from, 
					//otherwise other users won't be treated as different devices and 
					//might relog automatically and overwrite the current copied data with their own local data
					fromPlayerGameData.uniqueDeviceId = GameFSM.gameData.GetUniqueDeviceId();
					// Rewriting the id makes the overwritten info belong to the target account
					// rather than the source.
					fromPlayeUserInfo.SetUserId(toPlayerId);

					GameFSM.Instance.DoOverwrite(fromPlayeUserInfo, fromPlayerGameData, null);
				}

				// Uploads the overwritten data, then waits until saving finishes before touching
				// the source's online records.
				ActivateUploadAndDeactivate();

				while (SaveGameManager.Instance.IsSaving)
				{
					yield return new WaitForEndOfFrame();
				}
				
				// For each multiplayer event of the source, events without a loadable asset are
				// skipped, and the source's matchmaking, ranking and local ranking entries are
				// deleted without waiting for the replies.
				using (IEnumerator<KeyValuePair<string, UserInfo.MultiplayerEvent>> multiplayerEvenstEnumerator = fromPlayeUserInfo.multiplayerEvents.GetEnumerator())
				{
					while (multiplayerEvenstEnumerator.MoveNext())
					{
						KeyValuePair<string, UserInfo.MultiplayerEvent> eventInfo = multiplayerEvenstEnumerator.Current;
						MultiplayerEvent mpEventScriptableObject = MultiplayerEvent.LoadEvent<MultiplayerEvent>(eventInfo.Value.eventId);
						if (mpEventScriptableObject == null)
						{
							continue;
						}

						GFFOnlineManager.Instance.DeleteEntryFromLeaderboard(fromPlayerID, mpEventScriptableObject.matchmakingLeaderboard.leaderboardName, (_response) => 
						{
							if (_response.HasErrors)
							{
							}
						});
						GFFOnlineManager.Instance.DeleteEntryFromLeaderboard(fromPlayerID, mpEventScriptableObject.rankingLeaderboard.leaderboardName, (_response) =>
						{
							if (_response.HasErrors)
							{

							}
						});
						GFFOnlineManager.Instance.DeleteEntryFromLeaderboard(fromPlayerID, mpEventScriptableObject.rankingLocalLeaderboard.leaderboardName, (_response) =>
						{
							if (_response.HasErrors)
							{

							}
						});
					}
				}

				if (!error)
				{
					// Removes the source's playerData record keyed by playerID; unblocking the
					// target is sent without waiting for this delete.
					GFFOnlineManager.Instance.DeleteFromCollection("playerData", "playerID", fromPlayerID, "<MAINTENANCE_SECRET>", (_response)=>
					{
						if (_response.HasErrors)
						{
							errorText.text = _response.Errors.JSON;
							error = _response.HasErrors;
						}
					});

					// Unblocks the target account; on success the application quits, which in the
					// Unity editor has no effect.
					GFFOnlineManager.Instance.SetMaintenanceMode(false, false, toPlayerId, (_response3) =>
					{
						if (_response3.HasErrors)
						{
							errorText.text = _response3.Errors.JSON;
						}
						else
						{
							Application.Quit();
						}
					});
				}
			}
		}
		else
		{
			if (!sourcePlayerUnderMaintenance)
			{
				errorText.text = "The source player needs to be in Maintenance mode";
			}
			else
			{
				errorText.text = "You need to be in Maintenance mode";
			}
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void DownloadAndSaveFile<T>(string _fromPlayerId, string _toPlayerId, string uploadId, Action<GetUploadedResponse, T> _onCompleted) where T : new()
	{
		// On success the file is saved locally before the caller is notified; on failure the
		// caller gets default(T), which is null for reference types such as GameData.
		GFFOnlineManager.Instance.DownloadFile<T>(uploadId, (_uploadedResponse, _file) =>
		{
			if (!_uploadedResponse.HasErrors)
			{
				SaveFile<T>(_fromPlayerId, _toPlayerId, _file);
				_onCompleted( _uploadedResponse, _file);
			}
			else
			{
				_onCompleted( _uploadedResponse, default(T));
			}
		}, ConversionMode.None);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void SaveFile<T>(string fromPlayerId, string toPlayerId, T _file) where T : new()
	{
		// Files use GameFSM's write mode and a prefix such as GameData_from_A_to_B_ followed by
		// the local day, month and year.
		ConversionMode conversionMode = GameFSM.Instance.writeMode;
		bool writeToFile = true;
		string filePrefix = string.Format("{0}_from_{1}_to_{2}_{3}", typeof(T), fromPlayerId, toPlayerId, DateTime.Now.ToString("dd_MM_yyyy"));

		SaveGameManager.Instance.SaveFile<T>(_file, conversionMode, writeToFile, filePrefix);
	}
}
