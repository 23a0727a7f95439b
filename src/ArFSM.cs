/*
 * Drives an AR session through a fixed sequence of states: startup, waiting for tracking, waiting
 * for a detected plane, then running, with an exit state for teardown. The idle state is a hub.
 * Each time it is entered it advances a stored progress value and hands off to the next state, and
 * the other states call Continue to return to it when their condition is met. StartAr begins the
 * sequence and attaches optional content to the controller's anchor. StopAr, or the controller's
 * session-stop event, resets the progress and enters the exit state.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.XR.iOS;
using ElmeNex;
using UnityEngine.Events;

public partial class ArFsm : MonoBehaviour
{
	/// <summary>
	/// Assigned at the end of Awake and cleared in OnDestroy, so it is null before Awake and after
	/// destruction.
	/// </summary>
	public static ArFsm Instance { get; private set; }

	#region Unity Method

	void Awake()
	{
		fsm = FSM.CreateFSM(this);
		// Every state that ChangeState targets must be registered here before any transition.
		fsm.AddFSMState(new FSM.FSMState[]
		{
			idleState,
			initState,
			creatingPlanesState,
			runningState,
			exitState
		});

		arUI.Initialize(this);
		customSceneOperations.Initialize(this);

		Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	#endregion

	#region ARLogic

	/// <summary>
	/// Entering idle with progress at NONE moves straight on to the init state, which starts the AR
	/// session.
	/// </summary>
	public void StartAr(GameObject _arContent = null)
	{
		ARController.OnSessionStops += ARController_OnSessionStops;

		GameFSM.Instance.SkipInitializationWhenReturningFromBackground(30);
		fsm.ChangeState(idleState);

		arUI.ToggleUI(true);

		if (_arContent != null)
		{
			arContent = _arContent;
			// Passing false to SetParent and then zeroing the local pose places the content
			// exactly at the anchor.
			arContent.transform.SetParent(arController.contentAnchor, false);

			arContent.transform.localPosition = Vector3.zero;
			arContent.transform.localRotation = Quaternion.identity;
		}
	}

	private void ARController_OnSessionStops()
	{
		StopAr();
	}

	/// <summary>
	/// Called directly or through the session-stop event; unsubscribing first keeps the handler
	/// from being added again on every StartAr.
	/// </summary>
	public void StopAr()
	{
		ARController.OnSessionStops -= ARController_OnSessionStops;

		if (arContent != null)
		{
			Destroy(arContent);
			arContent = null;
		}

		// Resetting before the exit transition makes the next StartAr begin again from the init
		// step.
		idleState.Reset();
		fsm.ChangeState(exitState);

		arUI.ToggleUI(false);
	}

	/// <summary>
	/// Returning to idle is how a state asks for the next step, because idle's Enter moves the
	/// progress forward.
	/// </summary>
	private void Continue()
	{
		fsm.ChangeState(idleState);
	}

	/// <summary>
	/// Shows the tracking reason whenever tracking is anything other than normal, and hides it
	/// otherwise.
	/// </summary>
	private void CheckForARErrors()
	{
		if (arController.TrackingState != ARTrackingState.ARTrackingStateNormal)
		{
			arUI.ShowError(arController.TrackingStateReason);
		}

		else
		{
			arUI.HideError();
		}
	}

	#endregion

	#region Custom FSM States 

	[Serializable]
	public partial class ArExitState : FSM.FSMState
	{
		public override void Init()
		{
			base.Init();

			myOwner = (owner as ArFsm);
		}

		public override void Enter(Hashtable _parameters)
		{
			base.Enter(_parameters);

			myOwner.arController.StopARSession();
			myOwner.customSceneOperations.CustomArSessionStopped();
		}

		public override void Exit(FSM.FSMState _nextState)
		{
			base.Exit(_nextState);
		}
	}

	[Serializable]
	public partial class ArFsmCreatingPlaneState : FSM.FSMState
	{
		public override void Init()
		{
			base.Init();
			myOwner = (owner as ArFsm);
		}
		public override void Enter(Hashtable _parameters)
		{
			base.Enter(_parameters);

			myOwner.arUI.CreatingPlanesState();
			myOwner.arController.ToggleTouch(false);
		}

		/// <summary>
		/// Polled every frame; once at least one plane exists, control goes back to idle, which
		/// enters the running state.
		/// </summary>
		public override void Update()
		{
			base.Update();

			int generatedPlanesCount = myOwner.arController.GetGeneratedPlanesCount();
			if (generatedPlanesCount > 0)
			{
				myOwner.Continue();
			}

			myOwner.CheckForARErrors();
		}

		public override void Exit(FSM.FSMState _nextState)
		{
			base.Exit(_nextState);
		}
	}

	[Serializable]
	public partial class ArFsmIdleState : FSM.FSMState
	{
		public override void Init()
		{
			base.Init();
			myOwner = (owner as ArFsm);
			Reset();
		}

		public override void Enter(Hashtable _parameters)
		{
			base.Enter(_parameters);

			// Reaching EXIT wraps the progress back to NONE and leaves the machine idle instead of
			// starting a new state.
			if (currentProgress == ArExperienceProgress.EXIT)
			{
				currentProgress = ArExperienceProgress.NONE;
				return;
			}

			// The increment steps to the next enum value, and the switch routes INIT,
			// CREATING_PLANES and RUNNING to their states.
			currentProgress++;

			switch (currentProgress)
			{
				case ArExperienceProgress.INIT:
					base.ChangeState(myOwner.initState);
					break;
				case ArExperienceProgress.CREATING_PLANES:
					base.ChangeState(myOwner.creatingPlanesState);
					break;
				case ArExperienceProgress.RUNNING:
					base.ChangeState(myOwner.runningState);
					break;
			}
		}

		public void Reset()
		{
			currentProgress = ArExperienceProgress.NONE;
		}
	}

	[Serializable]
	public partial class ArFsmInitState : FSM.FSMState
	{
		public override void Init()
		{
			base.Init();
			myOwner = (owner as ArFsm);
		}

		public override void Enter(Hashtable _parameters)
		{
			base.Enter(_parameters);

			myOwner.arController.StartARSession(moveCameraInsteadOfAnchor, arWorldScale);
			myOwner.customSceneOperations.CustomArSessionStart();
			myOwner.arUI.InitState();
			myOwner.arController.ToggleTouch(false);

			myOwner.arController.trackingDataCamera.GetComponent<ClearCameraWithColor>().Toggle(true);
		}

		public override void Update()
		{
			base.Update();
			// Waits until tracking is available and is no longer initializing before moving on to
			// plane detection.
			if (myOwner.arController.TrackingState != ARTrackingState.ARTrackingStateNotAvailable
				&& myOwner.arController.TrackingStateReason != ARTrackingStateReason.ARTrackingStateReasonInitializing)
			{
				myOwner.Continue();
			}
		}

		public override void Exit(FSM.FSMState _nextState)
		{
			base.Exit(_nextState);

			// Undoes the camera clear that was switched on in Enter.
			myOwner.arController.trackingDataCamera.GetComponent<ClearCameraWithColor>().Toggle(false);
		}
	}

	[Serializable]
	public partial class ArFsmRunningState : FSM.FSMState
	{
		public override void Init()
		{
			base.Init();
			myOwner = (owner as ArFsm);
		}

		public override void Enter(Hashtable _parameters)
		{
			base.Enter(_parameters);

			myOwner.arUI.RunningState();
			myOwner.arController.ToggleTouch(true);
			myOwner.customSceneOperations.CustomArRunningStateEnter();
		}

		public override void Update()
		{
			base.Update();
			myOwner.customSceneOperations.CustomArRunningUpdate();
		}

		public override void Exit(FSM.FSMState _nextState)
		{
			base.Exit(_nextState);
			myOwner.customSceneOperations.CustomArRunningStateExit();
		}
	}
	#endregion
}
