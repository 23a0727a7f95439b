/*
 * Runs the online part of game start-up as a coroutine: it checks that online play is enabled and
 * internet is reachable, initializes the online manager, waits for the backend, optionally starts
 * Facebook and platform sign-in, logs in, registers the device, settles any save conflict, then
 * loads ban and clan data. Callbacks and the coroutine share captured local flags, which the
 * coroutine polls each frame or second. Each early exit calls ContinueInitBoostrap(this, true,
 * false) and stops. Runs that take server data or keep local data after a Facebook choice instead
 * pass (false, true) and skip the ban, clan and event steps.
 */
using UnityEngine;
using System.Collections;
using System;
using Facebook.Unity;
using GameSparks.Api.Responses;

public partial class GameFSM : MonoBehaviour {
	public partial class OnlineInitState : CommonInitializationState {

		/// <summary>
		/// Every flag below is a local captured by a lambda: a callback sets it and a wait loop
		/// reads it, so a flag must be set before the loop that polls it.
		/// </summary>
		IEnumerator OnlineInitialization () {
			bool onlineInitFinished;
			bool onlineInitialized;
			bool userNeedsToLoginInGPS;
			bool authenticatingInGPS;
			bool loginFinished;
			bool loginSucceded;
			bool userSwitched;
			bool newUser;
			bool forceDataCheck;
			string userId;
			bool saveGameConflictSolved;
			GameData serverGameData;
			UserInfo serverUserInfo;
			bool userWantToOverrideLocalDataWithOnlineData;
			bool facebookLoginCancelled;
			bool maintenance = false;
			bool banned = false;

            // OnlineInit: First start the init of the online checker
            if (GFFOnlineManager.Instance.OnlineActivated == false) {
                // The handoff runs one frame later, after the yield, not in the same frame as the
                // check.
                yield return null;
                myOwner.ContinueInitBoostrap(this, true, false);
                yield break;
            }

            bool internetAvailable = GFFOnlineManager.Instance.internetConnectionChecker.InternetAvailable;
            // The wait happens only while a check is still running and has not yet reported a
            // connection; a connection already seen skips it.
            if (!internetAvailable && GFFOnlineManager.Instance.internetConnectionChecker.DoingCheck)
            {
                while (GFFOnlineManager.Instance.internetConnectionChecker.DoingCheck) {
                    yield return null;
                }
                internetAvailable = GFFOnlineManager.Instance.internetConnectionChecker.InternetAvailable;
            }

            // OnlineInit: internet not availabe (e.g. in airplane mode)
            if (!internetAvailable) {
                yield return null;
                myOwner.ContinueInitBoostrap(this, true, false);
                yield break;
            }

            // OnlineInit: internet available, so start connecting and login to GameSparks
            onlineInitialized = GFFOnlineManager.Instance.Initialized;
            // If the manager is already initialized, this pre-sets the finished flag so the wait
            // below ends at once. Otherwise only the Init callback can end that wait, since it has
            // no timeout.
            onlineInitFinished = onlineInitialized;
            if (!onlineInitialized)
                GFFOnlineManager.Instance.Init( (bool _initSucceeded) =>{
                    onlineInitialized = _initSucceeded;
                    onlineInitFinished = true;
                } );

            while (!onlineInitFinished) {
                yield return null;
            }

			if(!onlineInitialized){
				yield return null;
				myOwner.ContinueInitBoostrap(this, true, false);
				yield break;
			}

			// OnlineInit: Waiting for GameSparks to connect
			bool available = GFFOnlineManager.Instance.IsAvailable();
			// timeOutCounter adds Time.deltaTime each frame, so it counts seconds. At 60 frames
			// per second each pass adds about 0.0167.
			timeOutCounter = 0;
			while(!available && timeOutCounter < OnlineInitState.MAX_TIMEOUT){
				yield return null;
                available = GFFOnlineManager.Instance.IsAvailable();
                timeOutCounter += Time.deltaTime;
			}

			if(available == false){
				// Something went wrong with the GameSparks login.
				myOwner.ContinueInitBoostrap(this, true, false);
				yield break;
			}else{
				// The step counter advances only once the backend reports available within the
				// timeout.
				myOwner.IncreaseInitializationStep(false);
			}

			if(GameFSM.Instance.enableFacebookLogin){
				bool facebookInitializationFinished = false;
				// Both branches call FB.ActivateApp before the wait ends: after Init completes, or
				// at once if already initialized.
				bool fbInitializated = FB.IsInitialized;
				if(!fbInitializated){
					FB.Init( () => {
						FB.ActivateApp();
						facebookInitializationFinished = true;
					} );
					
				}else{
					FB.ActivateApp();
					facebookInitializationFinished = true;
				}
				
				while(!facebookInitializationFinished){
					yield return null;
				}
			}

			// Platform sign-in is needed only when the local social user is unauthenticated and no
			// unique identifier exists. One Authenticate call runs at a time. A failed call clears
			// authenticatingInGPS, so the next one-second tick retries. The loop ends only on
			// success.
			userNeedsToLoginInGPS = !Social.localUser.authenticated && string.IsNullOrEmpty(GFFOnlineManager.Instance.UniqueIdentifier);
			authenticatingInGPS = false;
			while(userNeedsToLoginInGPS){
				if(!authenticatingInGPS){
					authenticatingInGPS = true;
					Social.localUser.Authenticate((bool success) => {
						if(success){
							userNeedsToLoginInGPS = false;
						}
						authenticatingInGPS = false;
					});
				}
				yield return new WaitForSeconds(1f);
			}

			loginFinished = false;
			loginSucceded = false;
			userSwitched = false;
			newUser = false;
			
			forceDataCheck = false;
			userId = null;
			
			// Try to log in silently
			if(GFFOnlineManager.PerformingMaintenance){
				// The admin password is the device identifier concatenated with a configured
				// value.
				string username = GameFSM.Instance.DeviceUniqueIdentifier;
				string passwd = username + GameFSM.Instance.gamePWD;
				
				GFFOnlineManager.Instance.AuthenticateAsAdmin(username, passwd, (_response) => {
					loginFinished = true;
					if(!_response.HasErrors){ 
						loginSucceded = true;
						userId = GameFSM.userSaveGame.user.GetUserId(false);
						GFFOnlineManager.Instance.UserMaintenanceID = userId; 
					}else{
						loginSucceded = false; 
					}
					userSwitched = false;
					newUser = false;
				});
			}else{
				bool alreadyLoggedInFacebook = FB.IsLoggedIn;
				// alreadyLoggedInFacebook is read before this login attempt, so a login made here
				// does not take the Facebook authentication branch below.
				bool facebookLoginNeeded = !alreadyLoggedInFacebook && GameFSM.userSaveGame.autoLoginFacebook;

				if(facebookLoginNeeded){
					myOwner.LoginWithFacebook((bool _loginSucceed) => {
						facebookLoginNeeded = false;
					});
				}
				// The wait ends when the login callback runs, whether or not it succeeded.
				while(facebookLoginNeeded){	// User allow us to login in Facebook
					yield return null;
				}
				
				if(alreadyLoggedInFacebook){	// User has an already activated Facebook account
					bool authenticatedWIthFacebookFinished = false;
					// This callback only marks completion and ignores its results. loginSucceded
					// therefore stays false, so device authentication below always runs on this
					// path.
					GFFOnlineManager.Instance.AuthenticateWithFacebook((_fbLoginResult, _fbUserSwitched, _fbNewUser, _fbUserId, _fbForceDataCheck, _fbMaintenance, _fbBanned) => {
						if(m_debugBoot) Debug.Log ("["+Time.time+"]["+myOwner+"] GameFSM:OnlineInit: login Finished before.");
						authenticatedWIthFacebookFinished = true;
					});
					while(!authenticatedWIthFacebookFinished){
						yield return new WaitForEndOfFrame();
					}
					
				}
				
				if(loginSucceded == false){
					// Every result is copied into the shared locals for later steps.
					// SaveGameManager.userSwitched is updated only on success.
					GFFOnlineManager.Instance.AuthenticateWithDevice(
						(_loginResult, _userSwitched, _newUser, _userId, _forceDataCheck, _maintenance, _banned) => {
							if(m_debugBoot) Debug.Log ("["+Time.time+"]["+myOwner+"] GameFSM:OnlineInit: login Finished before.");

							loginFinished = true;
							if(_loginResult){ 
								if(m_debugBoot) Debug.Log ("["+Time.time+"]["+myOwner+"] GameFSM:OnlineInit: login Finished and without errores.");
								loginSucceded = true; 
								userId = _userId;
							}else{
								loginSucceded = false; 
							}
							// The backend reports whether it moved this device to another account;
							// that drives the save conflict handling below.
							userSwitched = _userSwitched;
							newUser = _newUser;
							forceDataCheck = _forceDataCheck;
							maintenance = _maintenance;
							banned = _banned;
							if(m_debugBoot) Debug.Log ("["+Time.time+"]["+myOwner+"] GameFSM:Login: Login finished: "+loginSucceded);
							if(loginSucceded){
								SaveGameManager.userSwitched = userSwitched; 
							}
						},
						null
					);
				}
			}

			timeOutCounter = 0;
			// loginFinished is set only by the login callbacks. If the timeout expires first,
			// loginSucceded normally stays false and the next check exits.
			while(loginFinished == false && timeOutCounter < OnlineInitState.MAX_TIMEOUT){
				yield return null;
				timeOutCounter += Time.deltaTime;
			}

			if(loginSucceded == false){
				myOwner.ContinueInitBoostrap(this, true, false);
				yield break;
			}

			// Notifications are re-applied only when already enabled.
			if(LocalNotificationsManager.Instance.AreNotificationsEnabled()){
				LocalNotificationsManager.Instance.ToggleNotifications(true);
			}

			// Registration is skipped in maintenance. If the timeout passes without a callback,
			// deviceRegSuccess stays false and the coroutine exits. The two mode flags set here
			// feed the conflict check further down.
			if(!GFFOnlineManager.PerformingMaintenance){
				bool deviceRegFinished = false;
				bool deviceRegSuccess = false;
				// The callback carries whether the account plays on several devices and whether this one changed.
				GFFOnlineManager.Instance.RegisterUserDevice(GameFSM.Instance.DeviceIdentifier, (bool _multiDevice, bool _deviceChanged, bool _success) => {
					deviceRegSuccess = _success;
					GameFSM.Instance.MultiDeviceMode = _multiDevice;
					GameFSM.Instance.HasDeviceChanged = _deviceChanged;
					deviceRegFinished = true;
				});
				timeOutCounter = 0;
				while(!deviceRegFinished && timeOutCounter < OnlineInitState.MAX_TIMEOUT){
					yield return new WaitForEndOfFrame();
					timeOutCounter += Time.deltaTime;
				}
				if(!deviceRegSuccess){
					myOwner.ContinueInitBoostrap(this, true, false);
					yield break;
				}
			}

			// Only a non-empty id is stored. The Facebook path leaves userId null here.
			if(!string.IsNullOrEmpty(userId)){
				GameFSM.userSaveGame.GetUserInfo().SetUserId(userId);
			}
			// The server clock is initialized here and read later for the new-user creation date.
			TimeManager.Instance.Initialize();
			myOwner.IncreaseInitializationStep(false);
			
			GFFOnlineManager.Instance.SubtractShield(null, -1f, null);

			saveGameConflictSolved = false;
			serverGameData = null;
			serverUserInfo = null;

			userWantToOverrideLocalDataWithOnlineData = false;
			facebookLoginCancelled = false;
			// OnlineInit: Checking various elements online: Online user data (pre-existing or not account), online shield time, connection status if playing maintenance...

			if(GFFOnlineManager.PerformingMaintenance){

				// Maintenance needs no conflict handling, so the wait below passes at once.
				saveGameConflictSolved = true;	// We want the server to override the local data, and because we are logged to a batch/maintenance device, that means we don't care

				// Because we are in the middle of a maintenance batch, everything else will be skipped
				userWantToOverrideLocalDataWithOnlineData = false;
				facebookLoginCancelled = false;

			}else if(userSwitched && GFFOnlineManager.Instance.LoginType == LoginTypeEnum.Facebook){
	
				// After a Facebook account switch, the user picks social or local data. Choosing
				// local, or cancelling as an existing user, disconnects Facebook and sets
				// facebookLoginCancelled, which ends the run early. A new user who cancels gets
				// neither flag and continues normally.
				solvingSaveGameConflictWithFacebook = true;

				myOwner.ShowOtherAccountData((SocialDataLoadResult socialDataLoadResult, UserInfo _onlineUserInfo, GameData _onlineGameData, OnlineTaskManagerData _onlineTaskData) => {

					saveGameConflictSolved = true;

					solvingSaveGameConflictWithFacebook = false;
					if(socialDataLoadResult == SocialDataLoadResult.SocialDataSelected){

						// Overwrite Local Data with Social Data
						serverGameData = _onlineGameData;
                        serverUserInfo = _onlineUserInfo;
                        userWantToOverrideLocalDataWithOnlineData = true;

                    }else if(socialDataLoadResult == SocialDataLoadResult.LocalDataSelected){

						// Using Local Data
						facebookLoginCancelled = true;	// Ignore upcoming login with existing credentials
                        myOwner.DisconnectFromFacebook(false);
					}else if(socialDataLoadResult == SocialDataLoadResult.Cancel) {
						if (newUser == false)
						{
							// Using Local Data
							facebookLoginCancelled = true;	// Ignore upcoming login with existing credentials
							myOwner.DisconnectFromFacebook(false);
						}
					}
				});

			}else if(userSwitched && GFFOnlineManager.Instance.LoginType == LoginTypeEnum.UserPass) {

				// Game data is fetched by the upload id found in the loaded user info. Server data
				// replaces local data only when both loads succeed. A failed game-data load still
				// lets the wait end.
				GameFSM.userSaveGame.autoLoginFacebook = false;
				myOwner.LoadUserInfoBootstrap((UserInfo _onlineUserInfo, bool _userInfoSucceed) => {
					if(_userInfoSucceed){
						myOwner.LoadGameDataBootstrap(_onlineUserInfo.gameDataUploadId, (GameData _onlineGameData, bool _dataSucceed) => {
							saveGameConflictSolved = true;
							if(_dataSucceed){
								serverGameData = _onlineGameData;
								serverUserInfo = _onlineUserInfo;
								userWantToOverrideLocalDataWithOnlineData = true;
							}
						});
					}else if(!GFFOnlineManager.PerformingMaintenance){
						saveGameConflictSolved = true;
					}
				}, 0);

			}else if(GameFSM.Instance.MultiDeviceMode && GameFSM.Instance.HasDeviceChanged || (GameFSM.Instance.FirstExecution && GameFSM.Instance.JustOpened) || forceDataCheck){

                // We don't know if we should use local data or online data, so try to solve the conflict
				myOwner.OverwriteLocalWithOnlineDataCheck((bool _overwriteLocalData, UserInfo _onlineUserInfo, GameData _onlineGameData, OnlineTaskManagerData _onlineTaskData) => {
					saveGameConflictSolved = true;	// Let proceed
					if (_overwriteLocalData) {	// Use server data
						serverGameData = _onlineGameData;
						serverUserInfo = _onlineUserInfo;
						userWantToOverrideLocalDataWithOnlineData = true;
					}
				});

			}else{
				// No switch, device change or forced check leaves the local data in use.
				saveGameConflictSolved = true;
			}

            // This wait has no timeout; it ends only when the chosen branch's callback sets the
            // flag.
            while (!saveGameConflictSolved){
				yield return null;
			}

			if(serverUserInfo != null && serverUserInfo.forceMaintenanceUpdate && !GFFOnlineManager.PerformingMaintenance){	// If we are not in maintenance, let's inform that we have already seen the update
				// Server data flagged for a forced maintenance update is reported as seen. The
				// loop below waits until the callback clears the flag.
				GFFOnlineManager.Instance.SetMaintenanceMode(false, true, serverUserInfo.GetUserId(false), (LogEventResponse _logEventResponse) => {
					serverUserInfo.forceMaintenanceUpdate = false;
				});
			}

			while(serverUserInfo != null && serverUserInfo.forceMaintenanceUpdate && !GFFOnlineManager.PerformingMaintenance){
				yield return null;
			}

			myOwner.IncreaseInitializationStep(false);
			
			// Configure the SaveInitialization step to load these other data accordingly
			if(userWantToOverrideLocalDataWithOnlineData == true){
				// The server data is written to the local save, and the wait lasts until saving
				// finishes before handing off.
				myOwner.DoOverwrite (serverUserInfo, serverGameData, null);
				SaveGameManager.Instance.ForceLocalSave();
				while(SaveGameManager.Instance.IsSaving){
					yield return null;
				}
				myOwner.ContinueInitBoostrap(this, false, true);
				yield break;
			}

			if (facebookLoginCancelled)
			{
				myOwner.ContinueInitBoostrap(this, false, true);
				yield break;
			}

			// Auto-login is turned back on only for a Facebook session that the backend also
			// treats as a Facebook login.
			if(FB.IsLoggedIn && GFFOnlineManager.Instance.LoginType == LoginTypeEnum.Facebook){
				GameFSM.userSaveGame.autoLoginFacebook = true;
			}

			// The maintenance flag comes from the device login callback and stays false in the
			// maintenance path.
			GameFSM.userSaveGame.GetUserInfo().maintenance = maintenance;
			if(banned){
				bool userBannedRequestFinished = false;
				// The ban info is kept for CheckCanPlay, which shows it.
				GFFOnlineManager.Instance.GetUserBanInfo(null, (BanInfo _banInfo) => {
					if (_banInfo != null) userSaveGame.banInfo = _banInfo;
					userBannedRequestFinished = true;
				});
				while(!userBannedRequestFinished){
					yield return new WaitForEndOfFrame();
				}
			}

			// RequestRunning stays true until the clan callback runs. This request is not awaited,
			// so Clan.Current may be set after the handoff below.
			Clan.RequestRunning = true;
			GFFOnlineManager.Instance.GetMyClan( (Clan clan, bool success) => {
				Clan.RequestRunning = false;
				if(success == true){
					Clan.Current = clan;
					
					// Synchronize chat user ID and nickname with Unity clan name and user PID upon GameSparks connect 
					HelpShiftManager hs = myOwner.gameObject.GetComponent<HelpShiftManager>();
					if(hs && hs.IsSetup){
						hs.SetMetaDataToUser(); 
                    }
                }
            });
			myOwner.IncreaseInitializationStep(false);

			// A new account gets its creation date from the server time set up earlier.
			if(newUser && GameFSM.gameData != null){
				GameFSM.gameData.m_createUserDate = TimeManager.Instance.GetServerTime();
			}

			// The event fires only on this full path, never on the early exits above.
			OnOnlineInitialized?.Invoke();
			myOwner.ContinueInitBoostrap(this, true, false);
		}

	}
}
