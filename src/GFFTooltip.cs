/*
 * Shows and hides a tooltip with DOTween scale animations. Before showing, it hides whatever
 * lastOpenedTooltip refers to, then records itself there. Show resets the scale, activates the
 * object, and hands base.Show a callback that runs the caller's animation and then a pop-in. Hide
 * either shrinks the tooltip before the base hide or hides at once. Update hides it when a new
 * touch begins.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;


public partial class GFFTooltip : Tooltip
{
	protected void Awake()
	{
		// Objects not yet initialized start inactive until Show activates them.
		if (!initialized)
		{
			gameObject.SetActive(false);
		}
	}

	protected virtual void Update()
	{
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			if(touch.phase == TouchPhase.Began)
			{
				// Returning here keeps one frame from hiding twice when both the first and second
				// touch began.
				Hide(true);
				return;
			}
		}

		if(Input.touchCount > 1)
		{
			Touch touch = Input.GetTouch(1);
			if (touch.phase == TouchPhase.Began)
			{
				Hide(true);
			}
		}
	}

	public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, Action _doAnimation)
	{
		if (lastOpenedTooltip != null)
		{
			if (lastOpenedTooltip != this)
			{
				lastOpenedTooltip.Hide(true);
			}
			else
			{
				// Reopening the same tooltip hides it instantly so the new show starts without a
				// leftover shrink.
				lastOpenedTooltip.Hide(false);
			}
		}

		// Completing the tweens lets an in-progress hide finish its callback before the scale is
		// reset and the object reactivated.
		transform.DOKill(true);
		transform.localScale = Vector3.one;
		gameObject.SetActive(true);

		Tooltip _myToolTip = base.Show(_target, _offset, _toolTipPosition, () => {
			if(_doAnimation != null)
			{
				_doAnimation();
			}

			if (animated)
			{
				// From() animates from zero up to the current scale of one, with OutBack
				// overshooting slightly.
				transform.DOScale(Vector3.zero, 0.3f).From().SetEase(Ease.OutBack).OnComplete(this.ScaleAnimaitonEnded);
			}
		});

		lastOpenedTooltip = this;

		return _myToolTip;
	}

	public override void Hide(bool _withAnimation)
	{
		// Without the animated flag, hiding with animation resets the scale and hides at once.
		if (_withAnimation)
		{
			// Killing without completing drops a pending pop-in, so ScaleAnimaitonEnded is not
			// called for it.
			transform.DOKill(false);
			transform.localScale = Vector3.one;

			if (animated)
			{
				transform.DOScale(Vector3.one * 0.1f, 0.15f).SetEase(Ease.InBack).OnComplete(()=> {
					BaseHide(_withAnimation);
					HideAnimaitonEnded();
				});
			}
			else
			{
				base.Hide(_withAnimation);
			}
		}
		else
		{
			base.Hide(_withAnimation);
		}
	}

	public virtual void ScaleAnimaitonEnded()
	{
		
	}

	public virtual void HideAnimaitonEnded()
	{

	}

	private void BaseHide(bool _withAnimation)
	{
		base.Hide(_withAnimation);
	}
}
