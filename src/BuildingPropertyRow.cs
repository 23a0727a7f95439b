/*
 * Fills one row of a building's property panel with a label, an icon, the current value, the gain
 * at the next level and a level progress bar. Each public Initialize variant formats its own value
 * texts, then calls CommonInitialize, which sets the bars, label, icon, tooltip key and hammer
 * icon, shows the row and hides the bonus text. SetBonus has to run after that, because
 * initialization hides the bonus again.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class BuildingPropertyRow : MonoBehaviour
{
	public void InitializeLvlRow(Building _building, string _message, Sprite _sprite, int _value, int _nextValue, int _maxValue, string _tooltipKey)
	{
		// A next value of -1 means there is no next level, so only the current value shows.
		if (_nextValue == -1)
		{
			this.nextValue.gameObject.SetActive(false);
		}
		else
		{
			this.nextValue.text = FighterManager.Instance.GetReadableRankAndMetaLevel(_nextValue - 1);
		}

		this.value.text = FighterManager.Instance.GetReadableRankAndMetaLevel(_value - 1);

		this.CommonInitialize(_building, _message, _sprite, _value, _nextValue, _maxValue, _tooltipKey, false, false);
	}

	public void InitializeIntRow(Building _building, string _message, Sprite _sprite, int _value, int _diffValue, int _maxValue, string _tooltipKey, bool _isProduction = false, bool _percentage = false, bool _inverse = false)
	{
		// Whole numbers go through the float path, with the third number passed on as that path's
		// next value.
		this.InitializeFloatRow(_building, _message, _sprite, _value, _diffValue,  _maxValue, _tooltipKey, _isProduction, _percentage, _inverse);
	}

	public void InitializeFloatRow(Building _building, string _message, Sprite _sprite, float _value, float _nextValue, float _maxValue, string _tooltipKey, bool _isProduction = false, bool _percentage = false, bool _inverse = false)
	{
		// The gain text is hidden when there is no next level or the value is already at the
		// maximum.
		if (_nextValue == -1 || _value == _maxValue)
		{
			this.nextValue.gameObject.SetActive(false);
		}
		else
		{
			float _diff = 0;

			if (_inverse)
			{
				// In inverse mode each value is shown as one minus the stored value, and the gain
				// is that inverted next value itself: a next value of 0.8 shows 0.2, or "20%" when
				// percentage is set.
				_nextValue = 1 - _nextValue;
				_diff = _nextValue;
			}
			else
			{
				_diff = _nextValue - _value;
			}

			if (_percentage)
			{
				// Gains are rounded to whole numbers and group separators become dots, so under a
				// culture that groups with commas 1234.6 gives "+1.235". Positive gains get a plus
				// sign, but percentage gains never do.
				this.nextValue.text = string.Format("{0:#,#0}%", _diff * 100).Replace(",", ".");
			}
			else if(_diff > 0)
			{
				this.nextValue.text = string.Format("+{0:#,#0}", _diff).Replace(",", ".");
			}
			else
			{
				this.nextValue.text = string.Format("{0:#,#0}", _diff).Replace(",", ".");
			}
		}

		if (_inverse)
		{
			_value = 1 - _value;
		}

		if (_percentage)
		{
			this.value.text = string.Format("{0:N0}%", _value * 100).Replace(",", ".");
		}
		else
		{
			this.value.text = string.Format("{0:N0}", _value).Replace(",", ".");

		}

		this.CommonInitialize(_building, _message, _sprite, _value, _nextValue, _maxValue, _tooltipKey, _isProduction, _inverse);
	}

	public void InitializeXpRow(Building _building, string _message, Sprite _sprite, int _currentExp, int _nextExp, int _totalExp, string _tooltipKey)
	{
		if(_nextExp == -1)
		{
			this.value.text = RebornLocalization.Get("_MAX");
			RebornLocalizationExt.ArabicFix(this.value);
			this.nextValue.gameObject.SetActive(false);
		}
		else
		{
			this.value.gameObject.SetActive(false);
			this.nextValue.text = "+" + _nextExp.ToString("n0");
		}

		this.CommonInitialize(_building, _message, _sprite, _currentExp, _nextExp, _totalExp, _tooltipKey, false, false);
	}

	private void CommonInitialize(Building _building, string _message, Sprite _sprite, float _value, float _nextValue, float _maxValue, string _tooltipKey, bool _isProduction, bool _inverse)
	{
		int currentLevel = _building.GetLevel();
		int nextLevel = currentLevel + 1;

		// Both bars show level divided by the number of levels: level 3 of 5 gives 0.6 now and 0.8
		// next.
		float increment = _building.buildTaskProperty.levels.Length;
		float totalAux = currentLevel / increment;
		float nextAux = nextLevel / increment;

		this.barCurrent.value = totalAux;

		// At the last level the next bar is hidden and the bonus text moves beside the value, 20
		// units to its right.
		if(totalAux == 1)
		{
			this.barNext.gameObject.SetActive(false);
			if(this.bonus != null)
			{
				this.bonus.transform.SetParent(this.value.transform);
				this.bonus.transform.localPosition = Vector3.right * 20f;
			}
		}
		else
		{
			this.barNext.value = nextAux;
		}

        this.message.text = RebornLocalization.Get(_message);
        RebornLocalizationExt.ArabicFix(this.message);
        this.icon.sprite  = _sprite;
		this.tooltipKey   = _tooltipKey;
		this.hammerImg.gameObject.SetActive(_isProduction);

		this.gameObject.SetActive(true);

		if (this.bonus != null)
		{
			this.bonus.gameObject.SetActive(false);
		}
	}

	public void SetBonus(float _bonus)
	{
		// A bonus of 0.25 is rounded to 25 and passed into the localized bonus text. Zero or less
		// leaves the text hidden.
		if(_bonus > 0)
		{
			this.bonus.gameObject.SetActive(true);
			this.bonus.text = RebornLocalization.Get("_BONUS", Mathf.RoundToInt(_bonus * 100).ToString());
			RebornLocalizationExt.ArabicFix(this.bonus);
			this.bonus.color = CityHud.Instance.bonusTextColor;
		}
	}
}
