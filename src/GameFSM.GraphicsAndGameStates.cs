/*
 * Nested states of the GameFSM state machine that handle graphics setup at startup, the last
 * initialization step before play, going to the background, and scene loading.
 * GraphicsConfigurationState restores sound volumes from the save. When the player has never
 * changed graphic options, it loads an additive benchmark scene and polls it every Update until a
 * quality level and a resolution multiplier are ready. Initialization states report that they are
 * done through myOwner.ContinueInitBoostrap. GameState keeps the owner's last-entered state and
 * IsExitting flag up to date. LoadingState turns off UI input and waits for SceneLoader callbacks,
 * then moves to the next state it stored, passing the parameters it stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using GameUnityEvent = UnityEngine.Events.UnityEvent;
using static FSM;
using SceneType = SceneLoader.SceneType;
using Reborn.TaskManaging;
using Random = UnityEngine.Random;
using UnityEngine.Events;
using Facebook.Unity;

using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

public partial class GameFSM : MonoBehaviour
{
    public partial class DownloadContentState : CommonInitializationState
    {
    }

    [Serializable]
    public partial class GraphicsConfigurationState : CommonInitializationState
    {
        /// <summary>
        /// Set to true when detection is skipped or when the benchmark finishes; Exit reads it to
        /// decide whether the save flag is reset.
        /// </summary>
        public bool GraphicConfigurationDone { get; private set; }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);
            isDetectingQuality = false;
            if (SoundManager.Instance != null)
            {
                if (GameFSM.userSaveGame != null)
                {
                    // Each sound toggle in the save picks either the SoundManager default volume
                    // or zero.
                    float v = GameFSM.userSaveGame.music ? SoundManager.Instance.defaultMusicVolume : 0;
                    SoundManager.Instance.SetMusicVolume(v);
                    v = (!GameFSM.userSaveGame.fx) ? 0 : SoundManager.Instance.defaultFXVolume;
                    SoundManager.Instance.SetFXVolume(v);
                }
            }

            // With a null save, detection is skipped and configuration counts as done right away.
            if (GameFSM.userSaveGame != null && !GameFSM.userSaveGame.hasChangedGraphicOptions)
            {
                isDetectingQuality = true;
                // Returning here leaves GraphicConfigurationDone false; Update finishes the work
                // once the benchmark is done.
                SceneManager.LoadScene("PerformanceSceneAndroid", LoadSceneMode.Additive);
                return;
            }
            GraphicConfigurationDone = true;
            if (myOwner != null)
                myOwner.ContinueInitBoostrap(this, true, false);
        }

        public override void Exit(FSMState _nextState)
        {
            base.Exit(_nextState);
            // If the state is left before detection completes, hasChangedGraphicOptions stays
            // false, so the next Enter runs detection again.
            QualitySettingsConfigurator.Instance.Initialize();
            
            if (GraphicConfigurationDone)
                return;

            GameFSM.userSaveGame.hasChangedGraphicOptions = false;
        }

        public override void Update()
        {
            base.Update();

            if (!isDetectingQuality)
                return;

            // The benchmark scene loads additively, so FPSQualityAutoSetting may not exist yet;
            // the lookup repeats each frame until it is found, and Initialize runs once on the
            // first hit.
            if (autoSettings == null)
            {
                autoSettings = GameObject.FindObjectOfType<FPSQualityAutoSetting>();
                if (autoSettings != null)
                {
                    autoSettings.Initialize();
                }
            }

            // FinishGraphicConfigurationForAndroid clears isDetectingQuality, so this block runs
            // at most once per detection.
            if (autoSettings != null && autoSettings.HasFinished)
            {
                FinishGraphicConfigurationForAndroid();
                myOwner.ContinueInitBoostrap(this, true, false);
            }
        }

        public override void Interrupt()
        {
            base.Interrupt();
            // The benchmark scene is unloaded only if detection was still running, because
            // otherwise it was never loaded or is already unloaded.
            if(isDetectingQuality)
            {
                SceneManager.UnloadSceneAsync("PerformanceSceneAndroid");
            }
        }

        private void FinishGraphicConfigurationForAndroid()
        {
            GraphicConfigurationDone = true;
            isDetectingQuality = false;

            float newResolutionMultiplier = autoSettings.GetResolutionMulitplier();
            QualitySettingsConfigurator.QualitySelector quality = autoSettings.GetQuality();
            // The result is applied through the owner's prefab configurator before the save flag
            // is set.
            myOwner.prefabs.qualitySettingsConfigurator.SetQuality(quality, newResolutionMultiplier);

            // Setting this flag makes later Enters skip the benchmark.
            GameFSM.userSaveGame.hasChangedGraphicOptions = true;
            SceneManager.UnloadSceneAsync("PerformanceSceneAndroid");
        }
    }

    [Serializable]
    public class FinalInitCallBeforePlayingState : CommonInitializationState
    {
        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            // The shop is initialized only when the game was just opened, not on every pass
            // through initialization.
            if (myOwner.JustOpened)
            {
                ShopManager.Instance.Init();
            }

            // The season check reports whether the user data was cloned for a new season; if it
            // was, a save is requested once initialization ends.
            bool userHasBeenCloned = GameFSM.userSaveGame.GetUserInfo().CheckSeasonChangeOperations(MatchsFactory.Instance.leagueEvent, GameFSM.liveData.seasonIndex);

		    if (userHasBeenCloned)
			    GameFSM.RequireSaveAfterInit = true;

            CrashControl.Instance.Init();

            myOwner.ContinueInitBoostrap(this, true, false);
        }
    }

    [Serializable]
    public partial class GameGoToBackgroundState : FSMState
    {
        public override void Init()
        {
            base.Init();
            myOwner = owner as GameFSM;
        }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);
            // The connection checker is reset only when no skip-initialization time is set and no
            // maintenance is running.
            if (!myOwner.dateTimeToSkipInitialization.HasValue && !GFFOnlineManager.PerformingMaintenance)
            {
                GFFOnlineManager.Instance.internetConnectionChecker.Reset();
            }
        }
    }

    [Serializable]
    public partial class GameState : FSMState
    {
        public override void Init()
        {
            base.Init();
            myOwner = owner as GameFSM;
        }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            bool isLastState = myOwner.LastEnteredStateIsEqualTo(this);

            // Loading states leave IsExitting alone; other states clear it on Enter and set it on
            // Exit.
            if ( isLoadingState == false )
                myOwner.IsExitting = false;

            // The current state is recorded so the next Enter can tell whether the same state is
            // being entered again.
            myOwner.lastEnteredState = myOwner.fsm.GetCurrentState();
        }

        public override void Exit(FSMState _nextState)
        {
            base.Exit(_nextState);

            if ( isLoadingState == false )
                myOwner.IsExitting = true;
        }
    }

    [Serializable]
    public class DeveloperSceneState : GameState
    {
        public override void Enter(Hashtable _parameters)
        {
            // Read before base.Enter, because base.Enter overwrites lastEnteredState with this
            // state; when the same state is re-entered, the user-data callback and the end of the
            // loading screen are skipped.
            bool isLastState = myOwner.LastEnteredStateIsEqualTo( this );

            base.Enter(_parameters);

            if (isLastState)
                return;

            if (GameFSM.onUserDataLoaded != null)
            {
                GameFSM.onUserDataLoaded(GameFSM.userSaveGame.user);
            }

            myOwner.EndLoadingScreen();
        }
    }

    [Serializable]
    public partial class LoadingState : GameState
    {
        public string PreviousScene { get; private set; }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            if (TaskManager<TaskTypes>.Instance != null)
            {
                TaskManager<TaskTypes>.Instance.ClearSubscriptions();
            }
            toInitializationBeacuseOfInterruption = false;

            string sceneName = SceneLoader.NextScene;

            string activeSceneName = SceneManager.GetActiveScene().name;

            // For an interrupted load, PreviousScene, nextState and the stored parameters are
            // kept, and OnSceneLoad starts a partial initialization after the state change.
            if (_parameters.ContainsKey(GO_TO_INITIALIZATION_PARAMETER))
            {
                toInitializationBeacuseOfInterruption = true;
            }
            else
            {
                // The "Empty" scene is never recorded as the previous scene; the earlier value is
                // kept instead.
                PreviousScene = (activeSceneName != "Empty") ? activeSceneName : PreviousScene;
                RandomReward.ClearCache();

                _newStateParameters = _parameters;
                // _newStateParameters refers to the same Hashtable as _parameters, so removing
                // "nextState" also changes the caller's table, and the key is not passed on to the
                // next state.
                if (_parameters.ContainsKey("nextState"))
                {
                    nextState = _parameters["nextState"] as GameState;
                    _newStateParameters.Remove("nextState");
                }

                if (GameFSM.onLoadingStarted != null) GameFSM.onLoadingStarted();
            }

            myEventSystem = EventSystem.current;
            // Input stays disabled for the whole load and is turned back on in Exit.
            myEventSystem.enabled = false;

            SceneLoader.OnPreSceneLoaded += new SceneLoader.SceneLoadedHandler(OnPreSceneLoad);

            // When the target scene is already active and is not the previous scene, no load event
            // will come, so the handler is called directly. For example, with active "City",
            // NextScene "City" and PreviousScene "Menu", the state changes at once.
            if (sceneName == activeSceneName && activeSceneName != PreviousScene)
            {
                OnSceneLoad();
            }
            else
            {
                SceneLoader.OnSceneLoaded += new SceneLoader.SceneLoadedHandler(OnSceneLoad);
            }
        }

        public override void Exit(FSMState _nextState)
        {
            base.Exit(_nextState);

            // Removing a newly created delegate still works, because delegates compare equal when
            // they have the same target and method.
            SceneLoader.OnSceneLoaded -= new SceneLoader.SceneLoadedHandler(OnSceneLoad);

            SceneLoader.OnPreSceneLoaded -= new SceneLoader.SceneLoadedHandler(OnPreSceneLoad);

            myEventSystem.enabled = true;
        }

        private void OnPreSceneLoad()
        {
            SoundManager.Instance.ClearGeneralAudioSources();
        }

        public void OnSceneLoad()
        {
            SoundManager.Instance.PrepareAudioSources();

            Instance.currentSceneName = SceneManager.GetActiveScene().name;

            // ChangeState runs this state's Exit, which unsubscribes these handlers and turns
            // input back on before any partial initialization.
            fsm.ChangeState(nextState, _newStateParameters);

            if(toInitializationBeacuseOfInterruption)
            {
                myOwner.PartialInitBoostrap("Interrupted loading has ended");
            }
        }
    }

    [Serializable]
    public partial class CityState : GameState
    {
        /// <summary>
        /// The setter is private, so only CityState code assigns it.
        /// </summary>
        public UserInfo UserInfo { get; private set; }
    }
}
