/*
 * An animated on/off switch. ToggleOption stores the state, slides the thumb to one side, and
 * fades the label out and back in with ON or OFF. Initialize must run first because it caches the
 * thumb's RectTransform. It applies the first state with zero-length tweens.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class OptionToggle : MonoBehaviour {
	public bool isOn { get; private set; }

	public void Initialize(bool _enabled) {
		thumbTr = thumbImg.GetComponent<RectTransform>();

		ToggleOption(_enabled, true);
	}


	private void DoTextTween(bool _isForced) {
		Color col = toggleTxt.color;
		Color hiddenCol = col;
		hiddenCol.a = 0;
		float animTime = _isForced ? 0 : .25f;

		// Stops any fade still running on the label so that two fades never overlap.
		DOTween.Kill(toggleTxt);
		toggleTxt.DOColor(hiddenCol, animTime).OnComplete(() => {
			toggleTxt.text = isOn ? "ON" : "OFF";

			DOTween.Kill(toggleTxt);
			toggleTxt.DOColor(col, animTime);
		});
	}

	private void DoIconTween(bool _isForced) {
		Vector2 _pos = thumbTr.anchoredPosition;
		// When on, the thumb sits at -enabledIconX; when off, it sits at +enabledIconX.
		_pos.x = isOn ? -enabledIconX : enabledIconX;
		float animTime = _isForced ? 0 : .5f;


		// The button stays off until the slide finishes, and OnComplete turns it back on.
		btn.interactable = false;
		DOTween.Kill(thumbTr);
		thumbTr.DOAnchorPos(_pos, animTime).OnComplete(() => {
			if(_isForced) {
				thumbImg.sprite = isOn ? iconOnSp : iconOffSp;
				bgImg.sprite = isOn ? bgOnSp : bgOffSp;
			} else {
				thumbImg.sprite = iconOffSp;
				bgImg.sprite = bgOffSp;

				if (isOn) {
					thumbImg.sprite = iconOnSp;
					bgImg.sprite = bgOnSp;
				}
			}

			btn.interactable = true;
		});
	}

	public void ToggleOption(bool _toggle, bool _isForced = false) {
		isOn = _toggle;

		DoIconTween(_isForced);
		DoTextTween(_isForced);
	}
}
