/*
 * Turns presses on a RebornButton into a delayed tooltip. A press starts a coroutine that waits
 * secondsToEnable, plays a sound and shows the tooltip. A release hides it if visible, or cancels
 * the pending show.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public partial class GFFTooltipButton : ToolTipAnchor
{
	private void Awake()
	{
		if(btn == null)
		{
			btn = GetComponent<RebornButton>();
		}

		if (btn != null)
		{
			btn.OnPointerPressEvent += OnPressButton;
		}
	}

	protected void OnPressButton(GameObject _source, bool _isPressed)
	{
		if (!tooltipEnabled)
		{
			return;
		}

		if (tooltip == null)
		{
			return;
		}

		if (_isPressed)
		{
			StartCoroutine(ShowWithDelay());
		}
		else
		{
			if (tooltip.isActiveAndEnabled)
			{
				tooltip.Hide(false);
			}
			else
			{
				// A release before the delay ends stops the coroutine, so the tooltip never
				// appears.
				StopAllCoroutines();
			}
			
		}
	}

	private IEnumerator ShowWithDelay()
	{
		var _wait = new WaitForSeconds(secondsToEnable);
		yield return _wait;
		SoundManager.Instance.Play2DSound(tooltipSound);
		ShowToolTip();
	}


}
