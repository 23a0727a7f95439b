/*
 * Base behaviour for a match intro: subclasses find the camera anchor through InitializeIntro,
 * then call Initialized and IntroEnds to raise the matching events, and OnDestroy drops all
 * subscribers.
 */
using System;
using UnityEngine;

public partial class MatchIntro : MonoBehaviour
{
	public Transform cameraAnchor;
	public RuntimeAnimatorController cameraController;
	public bool startCombatWhenEnds;

	public event Action OnIntroEnds;

	public event Action OnInitialized;

	public bool AlreadyInitialized { get; private set; }

	public virtual void InitializeIntro()
	{
		this.cameraAnchor = GameObject.FindGameObjectWithTag(CombatDebugCamera.INTRO_CAMERA_ANCHOR_NAME).transform;
	}

	private void OnDestroy()
	{
		this.OnIntroEnds = null;
		this.OnInitialized = null;
	}

	protected void Initialized()
	{
		// Set before the event is raised, so listeners already see AlreadyInitialized as true.
		this.AlreadyInitialized = true;
		if (this.OnInitialized != null)
		{
			this.OnInitialized();
		}
	}

	protected virtual void IntroEnds()
	{
		if (this.OnIntroEnds != null)
		{
			this.OnIntroEnds();
		}
	}
}
