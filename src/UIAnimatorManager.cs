/*
 * Drives the UI element's Animator and switches it off once a non-looping state has played
 * through, so an idle animator stops updating. SetTrigger and FastForward wake the animator and
 * store a completion callback. Update then waits for the state to finish and allows a 0.25 s grace
 * period. After that it runs the callback and calls SleepAnimator. Setup lazily caches the
 * Animator and a child Graphic, and the public entry points call it first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
[ExecuteInEditMode]
public partial class UIAnimatorManager : MonoBehaviour
{
	public bool HasTVClips
	{
		get
		{
			return this.m_hasTVClips;
		}
		set
		{
			this.m_hasTVClips = value;
		}
	}

	private void Awake()
	{
		this.Setup();
	}

	private void Update()
	{
		if (!Application.isPlaying)
		{
			return;
		}
		if (!this.m_animator.enabled)
		{
			return;
		}
		// m_animatorSleepAt works as a delay gate. WakeAnimator sets it 0.25 s ahead so the
		// triggered state can begin before completion is checked.
		if (this.m_animator.hasBoundPlayables && Time.unscaledTime > this.m_animatorSleepAt)
		{
			AnimatorStateInfo currentAnimatorStateInfo = this.m_animator.GetCurrentAnimatorStateInfo(0);
			if (currentAnimatorStateInfo.loop)
			{
				return;
			}
			// This is the second pass after the grace period. The callback runs before the
			// animator is disabled.
			if (this.m_animatorSleepSoon && !currentAnimatorStateInfo.loop)
			{
				if (this.m_callback != null)
				{
					this.m_callback();
				}
				this.SleepAnimator();
				return;
			}
			// The state has finished once it reaches normalizedTime >= 1 outside a transition.
			// Sleeping is put off another 0.25 s instead of happening now.
			if (!this.m_animator.IsInTransition(0) && currentAnimatorStateInfo.normalizedTime >= 1f)
			{
				this.m_animatorSleepSoon = true;
				this.m_animatorSleepAt = Time.unscaledTime + 0.25f;
			}
		}
	}

	public void WakeAnimator()
	{
		base.enabled = true;
		this.Setup();
		if (!this.m_animator.enabled)
		{
			this.m_animator.enabled = true;
			// IsTV is pushed again each time the animator is re-enabled, but only in play mode.
			if (Application.isPlaying && this.m_hasTVClips)
			{
				this.m_animator.SetBool("IsTV", this.m_isTV);
			}
		}
		this.m_animatorSleepSoon = false;
		this.m_animatorSleepAt = Time.unscaledTime + 0.25f;
	}

	public void SleepAnimator()
	{
		this.m_animatorSleepAt = 0f;
		this.m_animator.enabled = false;
		base.enabled = false;
	}

	public void SetTrigger(string trigger, Action callback = null)
	{
		this.Setup();
		if (this.m_animator.hasBoundPlayables)
		{
			this.m_callback = callback;
			this.WakeAnimator();
			this.m_animator.speed = 1f;
			this.m_animator.SetTrigger(trigger);
		}
		else if (callback != null)
		{
			// Without bound playables nothing animates, so the callback runs at once.
			callback();
		}
	}

	public void ResetTrigger(string trigger)
	{
		this.Setup();
		if (this.m_animator.hasBoundPlayables)
		{
			this.m_animator.ResetTrigger(trigger);
		}
	}

	public void SetFloat(string name, float value)
	{
		this.Setup();
		this.m_animator.SetFloat(name, value);
	}

	public void FastForward(string trigger)
	{
		this.Setup();
		if (this.m_animator.hasBoundPlayables)
		{
			this.m_callback = new Action(this.FastForwardFinished);
			this.WakeAnimator();
			// At float.MaxValue speed the triggered state completes on its next evaluation. When
			// Update finishes it, FastForwardFinished restores speed 1.
			this.m_animator.speed = 3.40282347E+38f;
			this.m_animator.SetTrigger(trigger);
		}
	}

	private void FastForwardFinished()
	{
		this.m_animator.speed = 1f;
	}

	private void Setup()
	{
		if (!this.m_isSetup)
		{
			this.m_isSetup = true;
			this.m_graphic = base.GetComponentInChildren<Graphic>();
			this.m_animator = base.GetComponent<Animator>();
			if (Application.platform == RuntimePlatform.tvOS)
			{
				this.m_isTV = true;
			}
			this.CheckCanvasState();
		}
	}

	private void CheckCanvasState()
	{
		// With no child Graphic, enabled is left as it is. Otherwise the component follows its
		// canvas's enabled flag and is disabled when there is no canvas.
		if (this.m_graphic != null)
		{
			Canvas canvas = this.m_graphic.canvas;
			if (canvas != null)
			{
				base.enabled = canvas.enabled;
			}
			else
			{
				base.enabled = false;
			}
			return;
		}
	}
}
