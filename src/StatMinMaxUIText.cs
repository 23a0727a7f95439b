/*
 * Writes a stat into a text as one value or as a "min ~ max" range, in a given color. It can also
 * show or hide the level-up particles.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class StatMinMaxUIText : MonoBehaviour {

	public void ActivateParticles() {
		levelUpParticles.gameObject.SetActive(true);
	}

	public void DeactivateParticles() {
		levelUpParticles.gameObject.SetActive(false);
	}

	public void SetStat(string _value, Color _color) {
		SetStat(_value, string.Empty, _color);
	}

	/// <summary>
	/// An empty second value, or one equal to the first, shows a single value. For example, ("3",
	/// "5") gives "3 ~ 5", while ("4", "4") gives "4".
	/// </summary>
	public void SetStat(string _firstValue, string _secondValue = "", Color _color = new Color()) {
		if(string.IsNullOrEmpty(_secondValue) || _firstValue == _secondValue) {
			text.text = _firstValue;
		} else {
			text.text = string.Format("{0} ~ {1}", _firstValue, _secondValue);
		}

		// Leaving out the color gives the default Color, which is replaced by white. Because of
		// this, an explicitly transparent black also ends up white.
		if(_color == new Color()) {
			_color = Color.white;
		}

		text.color = _color;
	}
}
