using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using UnityEngine.UI;
using static FSM;

#if UNITY_WEBGL
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
#else
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
#endif

public partial class GameFSM : MonoBehaviour
{
// A third version of OnlineInitState (device-login flow) that stands beside GameFSM.OnlineInitState.cs/GameFSM.OnlineInitialization.cs; its
// helpers (FirstAuthentication, CommonInitializationStep...) exist nowhere, so the version of GameFSM.OnlineInitState/.OnlineInitialization is built.
#if ONLINE_INIT_DEVICE_LOGIN
	[Serializable]
	public class OnlineInitState : CommonInitializationState
	{
		public override void Enter(Hashtable _parameters)
		{
			if (myOwner.requireOnlineFirstExecution && myOwner.FirstExecution)
			{
				myOwner.OpenInitializationWindow();
			}
			base.Enter(_parameters);
			facebookInitializationFinished = false;
			loginFinished = false;
			deviceRegFinished = false;
			getAttirbutionGiftFinished = false;
			triggerLoginExplorerFinished = false;

			if (myOwner.JustOpened)
			{
				totalDownloadPercentage = 0f;
				deviceRegSuccess = true;
			}

			checkDeviceCoroutine = myOwner.StartCoroutine(CheckDevice());
		}

		IEnumerator CheckDevice()
		{
			EventTracker.Instance.StartLoadingProcess();

			string previousUserId = GameFSM.userSaveGame.GetUserInfo().GetUserId(false);

			IncreaseDownloadPercentage(4f / 28f);

			// Facebook Init
			FacebookManager.Instance.Initialize(myOwner.JustOpened);

			if (myOwner.JustOpened)
			{
				FacebookManager.Instance.CheckLogInStatus(myOwner.JustOpened, (bool _result) =>
				{
					alreadyLoggedInFacebook = _result;
					if (!_result)
					{
						myOwner.DisconnectFromFacebook(true);
					}
					else
					{
						facebookLoginNeeded = false;
					}
					facebookInitializationFinished = true;
				});
			}
			else
			{
				facebookLoginNeeded = false;
				facebookInitializationFinished = true;
			}

			while (!facebookInitializationFinished)
			{
				yield return null;
			}

			// Try Login
			try
			{
				string callbackId = EventTracker.Instance.PrepareLoginRequestBegin();

				myOwner.prefabs.loginStatus.facebook.SetActive(facebookLoginNeeded);

				if (GameFSM.m_debugBoot)
					Debug.Log("Checking Device:Login");

				GFFOnlineManager.Instance.FirstAuthentication(false, previousUserId, alreadyLoggedInFacebook, (bool _loginResult, bool _userSwitched, bool _newUser, string _userId, bool _forceDataCheck, bool _maintenance, bool _banned) =>
				{
					loginSucceded = _loginResult;
					userSwitched = _userSwitched;
					newUser = _newUser;
					userId = _userId;

					forceDataCheck = _forceDataCheck;
					maintenance = _maintenance;
					banned = _banned;

					loginFinished = true;
				}, callbackId);
			}
			catch (Exception)
			{
			}

			float currentTime = 0f;
			while (!loginFinished)
			{
				currentTime += Time.unscaledDeltaTime;
				if (currentTime >= (float)myOwner.LOGIN_TIMEOUT_SEC)
				{
					GFFOnlineManager.Instance.ForceFail();
				}

				yield return null;
			}

			#region Update Reborn fields
			myOwner.prefabs.loginStatus.clear.SetActive(false);
			myOwner.prefabs.loginStatus.failed.SetActive(false);
			myOwner.prefabs.loginStatus.success.SetActive(loginSucceded);
			#endregion

			if (myOwner.JustOpened)
			{
				if (loginSucceded)
				{
					EventTracker.Instance.StartedPlaying("Login", userId, previousUserId, forceDataCheck, maintenance, banned);
				}
				else
				{
					EventTracker.Instance.LoginError("Login", userId, previousUserId, GFFOnlineManager.Instance.lastOnlineCheckResult, true);
				}
			}
			else
			{
				if (loginSucceded)
				{
					EventTracker.Instance.UserLoginIn();
				}
				else
				{
					EventTracker.Instance.LoginError("Login", userId, previousUserId, GFFOnlineManager.Instance.lastOnlineCheckResult, false);
				}
			}

			IncreaseDownloadPercentage(4f / 28f);

			if (loginSucceded)
			{
				SetLoginIntroSkipInEditor();
			}

			myOwner.prefabs.loginStatus.android.SetActive(false);
			IncreaseDownloadPercentage(4f / 28f);

			if (facebookFailure)
			{
				myOwner.prefabs.loginStatus.androidFirstTime.SetActive(true);
				IncreaseDownloadPercentage(2f / 28f);
			}

			bool triggerLoginExplorer = loginSucceded && userSaveGame.GetUserInfo().instructionsShowed;
			while (true)
			{
				if (triggerLoginExplorer)
				{
					myOwner.TriggerLoginExplorer();
					while (myOwner.prefabs.loginWindow.IsOpened)
					{
						yield return null;
					}
				}

				#region Update Reborn fields
				myOwner.prefabs.loginStatus.clear.SetActive(false);
				myOwner.prefabs.loginStatus.androidFirstTime.SetActive(false);
				myOwner.prefabs.loginStatus.android.SetActive(true);

				myOwner.prefabs.loginStatus.failed.SetActive(false);
				myOwner.prefabs.loginStatus.success.SetActive(true);
				#endregion

				LoadAndGetPlayerRegisteredDevices();

				while (!deviceRegFinished)
				{
					yield return null;
				}

				if (deviceRegSuccess)
				{
					IncreaseDownloadPercentage(2f / 28f);
					break;
				}

				// Ask to go back to Android Login Device Type Screen
				myOwner.OpenDeviceLoginWindow();
				while (myOwner.prefabs.deviceLoginWindow.IsOpened)
				{
					yield return null;
				}

				triggerLoginExplorer = true;
			}

			myOwner.prefabs.loginDeviceStatus.success.SetActive(true);
			IncreaseDownloadPercentage(2f / 28f);

			RegisterLegalAge();

			if (userBannedRequest != null)
			{
				bool userBannedRequestFinished = false;
				myOwner.RetrieveNotificationData(userBannedRequest.userId, (_banInfo) =>
				{
					if (_banInfo != null)
					{
						userSaveGame.banInfo = _banInfo;
					}

					userBannedRequestFinished = true;
				});

				while (!userBannedRequestFinished)
				{
					yield return null;
				}
			}

			currentInitState = CommonInitializationStep.END;
		}

		#region Device Login

		void LoadAndGetPlayerRegisteredDevices()
		{
			deviceRegFinished = false;
			deviceRegSuccess = false;

			myOwner.GetLocalDeviceData((bool _deviceFound, LocalDevice device) =>
			{
				if (_deviceFound && device != null)
				{
					myOwner.LoadAndGetPlayerRegisteredDevices((bool isMultiDevice, bool hasDeviceChanged, bool success) =>
					{
						deviceRegSuccess = success;
						GameFSM.Instance.MultiDeviceMode = isMultiDevice;
						deviceRegFinished = true;
						GameFSM.Instance.HasDeviceChanged = hasDeviceChanged;
					}, device);
				}
				else
				{
					deviceRegSuccess = false;
					deviceRegFinished = true;
				}
			});
		}

		#endregion
	}
#endif

	[Serializable]
	public class CheckCanPlayState : CommonInitializationState
	{
		private static readonly string FIRST_TIME_ONLINE_REQUIRED_MSG_KEY;
		private static readonly string FIRST_TIME_ONLINE_REQUIRED_TITLE_KEY;

		static CheckCanPlayState()
		{
			FIRST_TIME_ONLINE_REQUIRED_MSG_KEY = "FIRST_TIME_ONLINE_REQUIRED_MSG";
			FIRST_TIME_ONLINE_REQUIRED_TITLE_KEY = "FIRST_TIME_ONLINE_REQUIRED_TITLE";
		}

		public override void Enter(Hashtable _parameters)
		{
			base.Enter(_parameters);

			bool _spaceenabled = myOwner.ThereIsSpaceAvailable();
			if (!_spaceenabled)
			{
				string _titlenospace = RebornLocalization.Get("NO_DISK_SPACE_TITLE");
				ulong _minspacemb = GameFSM.MIN_DISK_SPACE / 1000000ul;
				string _messagenospace = RebornLocalization.Get("NO_DISK_SPACE_MSG", new string[] { _minspacemb.ToString() });
				myOwner.prefabs.blockPlayWindow.Open(_titlenospace, _messagenospace, false);
				myOwner.ContinueInitBoostrap(this, false);
				return;
			}
			else if (myOwner.requireOnlineFirstExecution && myOwner.FirstExecution)
			{
				string _userId = GameFSM.userSaveGame.GetUserInfo().GetUserId(false);
				if (string.IsNullOrEmpty(_userId))
				{
					string _title = RebornLocalization.Get(FIRST_TIME_ONLINE_REQUIRED_TITLE_KEY);

					string _message = RebornLocalization.Get(FIRST_TIME_ONLINE_REQUIRED_MSG_KEY);
					myOwner.prefabs.blockPlayWindow.Open(_title, _message, true);
					myOwner.ContinueInitBoostrap(this, false);
					return;
				}
			}

			if (userSaveGame.GetUserInfo().IsUnderMaintenance())
			{
				if (!GFFOnlineManager.PerformingMaintenance)
				{
					string _maintenanceTitle = RebornLocalization.Get("MAINTENANCE_MODE_TITLE");
					string _maintenanceMessage = RebornLocalization.Get("MAINTENANCE_MODE_MSG");
					myOwner.prefabs.blockPlayWindow.Open(_maintenanceTitle, _maintenanceMessage, false);
					myOwner.ContinueInitBoostrap(this, false);
					return;
				}
			}

			if (userSaveGame.banInfo != null)
			{
				BanInfo banInfo = userSaveGame.banInfo;
				if (banInfo.banned)
				{
					EventTracker.Instance.UserBanned();
					myOwner.OpenBanWindow(banInfo.banReason.ToString(), banInfo.banType.ToString(), banInfo.remainingTime);
					myOwner.ContinueInitBoostrap(this, false);
					return;
				}
			}

			if (userSaveGame.updateInfo.playForbidden)
			{
				myOwner.prefabs.forceUpdateWindow.Open();
				myOwner.ContinueInitBoostrap(this, false);
				return;
			}

			myOwner.ContinueInitBoostrap(this, true);
		}

		public override void Exit(FSM.FSMState _nextState)
		{
			base.Exit(_nextState);

			myOwner.prefabs.blockPlayWindow.Close();
			myOwner.prefabs.forceUpdateWindow.Close(true);
			myOwner.prefabs.banWindow.Close();
		}
	}

	[Serializable]
	public partial class DownloadContentState : CommonInitializationState
	{
		private static readonly string GAMEVARS_SHORTCODE;

		public override void Enter(Hashtable _parameters)
		{
			base.Enter(_parameters);

			if (myOwner.JustOpened)
			{
				EventTracker.Instance.Initialize(myOwner.gameVersion);
			}
			downloadContentCoroutine = myOwner.StartCoroutine(DownloadContent());
		}

		static DownloadContentState()
		{
			GAMEVARS_SHORTCODE = "GAMEVARS";
		}

		IEnumerator DownloadContent()
		{
			GFFOnlineManager.Instance.internetConnectionChecker.ForceCheck();
			while (GFFOnlineManager.Instance.internetConnectionChecker.DoingCheck)
			{
				yield return null;
			}

			bool internetAvailable = GFFOnlineManager.Instance.internetConnectionChecker.InternetAvailable;
			bool onlineServiceUp = GFFOnlineManager.Instance.IsReady();

			if (!internetAvailable)
			{
				if (myOwner.JustOpened)
				{
					LoadDownloadedLocalizationFromDisk();
				}

				yield return null;

				myOwner.ContinueInitBoostrap(this, true);
				yield break;
			}

			if (onlineServiceUp)
			{
				#region Live Event
				MultiplayerEventsController.Instance.RetrieveMultiplayerEventsBoardEntries(null);

				bool requestGameVarsPropertyFinished = false;
				GFFOnlineManager.Instance.GetProperties<GameVars>(GAMEVARS_SHORTCODE, (_properties, getPropertyResponse) =>
				{
					requestGameVarsPropertyFinished = true;
				});

				while (!requestGameVarsPropertyFinished)
				{
					yield return null;
				}
				#endregion
			}

			bool getRemoteSettings = false;
			RemoteSettings.ForceUpdate();
			Action<bool, bool, int> remoteSettingsDelegate = new Action<bool, bool, int>((bool wasUpdatedFromServer, bool settingsChanged, int serverResponse) =>
			{
				string errorString;
				int responseCode = serverResponse;

				if ((responseCode >= 200) && (responseCode < 300))
				{
					errorString = "Success";
				}
				else
				{
					errorString = "Error";
				}

				EventTracker.Instance.AbTestError(responseCode, errorString);

				getRemoteSettings = true;
			});
			RemoteSettings.Completed += remoteSettingsDelegate;

			while (!getRemoteSettings)
			{
				yield return null;
			}

			RemoteSettings.Completed -= remoteSettingsDelegate;

			RemoteSettingsController.Instance.Initialized();

			#region Localization 
			bool donwloadLiveEvent = false;

			ShopOffersManager.Instance.Initialize();
			LiveEventManager.Instance.Initialize((bool succes) =>
			{
				donwloadLiveEvent = true;
			});

			while (!donwloadLiveEvent)
			{
				yield return new WaitForEndOfFrame();
			}

			if (myOwner.FirstExecution)
			{
				bool getAttirbutionGiftFinished = false;
				ShopOffersManager.Instance.DownloadAtributionGift((_result) =>
				{
					getAttirbutionGiftFinished = true;
				});

				while (!getAttirbutionGiftFinished)
				{
					yield return new WaitForEndOfFrame();
				}
			}

			int localizationVersion = PlayerPrefs.GetInt("LOCALIZATION_VERSION", -1);
			bool mustUpdateLocalizationFromDelta = localizationVersion != GameFSM.liveData.localizationVersion || GameFSM.liveData.localizationVersion == -1;
			bool localizationShouldBeDownloaded = mustUpdateLocalizationFromDelta && onlineServiceUp;
			bool waitingForLocalization = false;
			float localizationTimeLeft = 5f;
			if (localizationShouldBeDownloaded)
			{
				waitingForLocalization = true;
				GFFOnlineManager.Instance.DownloadLocalizationDelta((string _localizationData, bool _success) =>
				{
					// The delta's rows are merged over the texts and kept for the starts that do not download it.
					if (!string.IsNullOrEmpty(_localizationData))
					{
						LocalizationManager.getInstance().MergeLocalizationEntries(CSVReader.SplitCsvDictionary(_localizationData, 0, true, ','), false);
						System.IO.File.WriteAllText(GameFSM.GetCompleteAndUniquePath("LocalizationDelta"), _localizationData);
						PlayerPrefs.SetInt("LOCALIZATION_VERSION", GameFSM.liveData.localizationVersion);
					}
					waitingForLocalization = false;
				});
			}
			else if (myOwner.JustOpened)
			{
				string localizationPath = GameFSM.GetCompleteAndUniquePath("LocalizationDelta");
				if (System.IO.File.Exists(localizationPath))
				{
					string localizationCsvString = System.IO.File.ReadAllText(localizationPath);
					Dictionary<string, string[]> localizationDic = CSVReader.SplitCsvDictionary(localizationCsvString, 0, true, ',');
					LocalizationManager.getInstance().MergeLocalizationEntries(localizationDic, false);
				}
				else
				{
					PlayerPrefs.SetInt("LOCALIZATION_VERSION", -1);
					PlayerPrefs.Save();
				}
			}

			while (waitingForLocalization && localizationTimeLeft > 0f)
			{
				localizationTimeLeft -= Time.deltaTime;
				yield return null;
			}
			#endregion

			myOwner.IncreaseInitializationStep(false);
			myOwner.ContinueInitBoostrap(this, true);
		}

		private void LoadDownloadedLocalizationFromDisk()
		{
			CSVBundle csvBundle = localizationDownloader.fileBundles[0];
			localizationDownloader.LoadFromFilesystem(csvBundle, (Dictionary<string, string[]> localizationTable, string filename) =>
			{
				if (localizationTable != null && localizationTable.Count > 0)
				{
					LocalizationManager.getInstance().MergeLocalizationEntries(localizationTable, false);
				}
			});
		}

		public override void Interrupt()
		{
			base.Interrupt();
			myOwner.StopCoroutine(downloadContentCoroutine);
		}
	}
}
