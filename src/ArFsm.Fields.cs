using System;
using UnityEngine;
using ElmeNex;

/// <summary>
/// ArFsm's parts (set on its object), its states and the steps of an AR experience.
/// </summary>
public partial class ArFsm : MonoBehaviour
{
	/// <summary>Steps an AR experience goes through, in order.</summary>
	public enum ArExperienceProgress
	{
		NONE,
		INIT,
		CREATING_PLANES,
		RUNNING,
		EXIT
	}

	public ARController arController;
	public ArUi arUI;
	public ARCustomSceneOperations customSceneOperations;

	public ArFsmIdleState idleState = new ArFsmIdleState();
	public ArFsmInitState initState = new ArFsmInitState();
	public ArFsmCreatingPlaneState creatingPlanesState = new ArFsmCreatingPlaneState();
	public ArFsmRunningState runningState = new ArFsmRunningState();
	public ArExitState exitState = new ArExitState();

	private FSM fsm;
	private GameObject arContent;

	public partial class ArExitState
	{
		[NonSerialized] private ArFsm myOwner;
	}

	public partial class ArFsmCreatingPlaneState
	{
		[NonSerialized] private ArFsm myOwner;
	}

	public partial class ArFsmIdleState
	{
		[NonSerialized] private ArFsm myOwner;
		private ArExperienceProgress currentProgress;
	}

	public partial class ArFsmInitState
	{
		/// <summary>The camera moves to the content instead of the content to the hit point.</summary>
		public bool moveCameraInsteadOfAnchor;
		public float arWorldScale = 1f;
		[NonSerialized] private ArFsm myOwner;
	}

	public partial class ArFsmRunningState
	{
		[NonSerialized] private ArFsm myOwner;
	}
}
