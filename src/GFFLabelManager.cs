/*
 * Turns combat events into floating labels: each Show method picks a text, a color and optional
 * sprites, then passes them to the FloatingLabelManager found in Awake. Damage labels take their
 * color and localization key from the attack type first, then criticals, then zero damage. Other
 * code can queue sprites per target and label type with SetNextImageForLabel, and the next damage
 * or life label for that target takes and clears them. The static Instance is set in Awake and
 * cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GFFLabelManager : MonoBehaviour
{
	public FloatingLabelManager labelManger;
	public float animTime;
	public Color defaultColor;
	public Color criticColor;
	public Color backColor;
	public Color blockColor;
	public Color wallColor;
	public Color trapColor;
	public Color absorbedColor;
	public Color addHealthColor;
	public Color conditionToMyselfColor;
	public Color conditionToOtherColor;

	/// <summary>
	/// Keyed by target instance ID and label type, for example "5120_LIFE"; consuming empties a
	/// list but keeps its key.
	/// </summary>
	public Dictionary<string, List<Sprite>> nextImageForLabelRegistry = new Dictionary<string, List<Sprite>>();

	public enum NextLabelImageType { DAMAGE, LIFE }

	public static GFFLabelManager Instance
	{
		get; private set;
	}

	private void OnDestroy()
	{
		Instance = null;
	}

	private void Awake()
	{
		Instance = this;
		// Overwrites any inspector value, so a FloatingLabelManager has to exist in the scene
		// before any label is shown.
		this.labelManger = FindObjectOfType<FloatingLabelManager>();
	}

	public void ShowDamageLabel(Transform _transform, float _damage, AttackTypes _attackType, bool _isCritic = false, DamageTypes _damageType = DamageTypes.NONE)
	{
		var _labelColor = Color.white;
		var keyToTranslate = string.Empty;

		switch(_attackType)
		{
			case AttackTypes.BACK:
				_labelColor = this.backColor;
				keyToTranslate = "_" + _attackType;
				break;

			case AttackTypes.BLOCK:
				_labelColor = this.blockColor;
				keyToTranslate = "_" + _attackType;
				break;

			case AttackTypes.COUNTER:
				_labelColor = this.blockColor;
				keyToTranslate = "_" + _attackType;
				break;
				
			case AttackTypes.TRAP:
			_labelColor = this.trapColor;
			keyToTranslate = "_TRAP";
			break;

			case AttackTypes.WALL:
			_labelColor = this.wallColor;
			keyToTranslate = "_WALL";
			break;

			case AttackTypes.DODGE:
			_labelColor = this.blockColor;
			keyToTranslate = "_DODGE";
			break;

			default:
				_labelColor = this.defaultColor;
				break;
		}

		// A critical replaces the attack-type color but keeps its key, so a critical BACK hit
		// still reads as BACK; only hits with no key get "_CRITIC".
		if(_isCritic)
		{
			_labelColor = this.criticColor;

			if(string.IsNullOrEmpty(keyToTranslate))
			{
				keyToTranslate = "_CRITIC";
			}
		}

		// Runs after the critical check, so zero damage on these types shows DAMAGE_ABSORBED in
		// the absorbed color even when the hit is critical.
		switch(_attackType)
		{
			case AttackTypes.TRAP:
				// Fall through
			case AttackTypes.BACK:
				// Fall through
			case AttackTypes.NORMAL:
				// Fall through
			case AttackTypes.WALL:
				if(_damage == 0)
				{
					keyToTranslate = "DAMAGE_ABSORBED";
					_labelColor = this.absorbedColor;
				}

				break;
		}

		// The damage type supplies the key only when no attack type, critical or absorbed case has
		// set one.
		if(_damageType != DamageTypes.NONE && string.IsNullOrEmpty(keyToTranslate))
		{
			keyToTranslate = RebornLocalization.Get("_" + _damageType.ToString());
		}

		string labelText = string.Empty;

		if(_damage == 0)
		{
			labelText = string.Format ("{0}", RebornLocalization.Get(keyToTranslate));
		}

		else
		{
			// The "0" format rounds to a whole number, so 12.6 becomes "13" and the label reads
			// "13" followed by the localized key.
			var _damageAsString = _damage.ToString ("0");

			var _damageSplitted = _damageAsString.Split (new char[] {'.'});

			if (_damageSplitted.Length > 1 && _damageSplitted[1] == "0") 
			{
				_damageAsString = _damageAsString.Split (new char[] {'.'})[0];
			}

			labelText = string.Format ("{0} {1}", _damageAsString, RebornLocalization.Get(keyToTranslate));
		}

		// Consuming here ties the queued sprites to this label only; null comes back when nothing
		// was ever queued for this target.
		Sprite[] nextLabelImages = ConsumeNextImageForLabel(_transform, NextLabelImageType.DAMAGE);
		this.labelManger.ShowLabel (labelText, _labelColor, _transform, this.animTime, false, nextLabelImages);
	}

	public void ShowLifeLabel(Transform _transform, float _quantity)
	{
		// Rounded like damage, so healing 7.4 shows "+7".
		var labelText = string.Format("+{0}", _quantity.ToString("0"));
		Sprite[] nextLabelImages = ConsumeNextImageForLabel(_transform, NextLabelImageType.LIFE);
		this.labelManger.ShowLabel(labelText, this.addHealthColor, _transform, this.animTime, false, nextLabelImages);
	}

	public void ShowConditionLabel(Transform _transform, DamageCondition.DamageConditionSerializable _damage)
	{
		var icon = _damage.damageCondition.icon;

		Color color;

		// The color shows whether the condition landed on the fighter that caused it or on another
		// one.
		if(_damage.targetIsExecuter)
		{
			color = this.conditionToMyselfColor;
		}

		else
		{
			color = this.conditionToOtherColor;
		}

		string text = "_" + _damage.damageCondition.damageType.ToString();
		text = RebornLocalization.Get(text);

		this.labelManger.ShowLabel(text, color, _transform, this.animTime, true, new Sprite[]{icon});
	}

	public void ShowInmuneLabel(Transform _who, DamageCondition.DamageConditionSerializable _damageCondition, bool _byModifiers)
	{
		var text = RebornLocalization.Get("_SAVED");

		if(_byModifiers)
		{
			text = RebornLocalization.Get("_IMMUNE");
		}

		var color = Color.white;

		this.labelManger.ShowLabel(text, color, _who, this.animTime/2f, false, new Sprite[]{_damageCondition.damageCondition.icon});
	}

	public void ShowIcon(Transform _transform, Sprite _icon, string text = null)
	{
		var color = Color.white;
		this.labelManger.ShowLabel(text, color, _transform, this.animTime, false, new Sprite[]{_icon});
	}

	public void ShowInterrumptedLabel(Transform _transform)
	{
		var color = Color.white;
		this.labelManger.ShowLabel(RebornLocalization.Get("_INTERRUPTED"), color, _transform, this.animTime, false, new Sprite[0]);
	}

	#region NEXT IMAGE LOGIC

	public void SetNextImageForLabel(Transform _target, Sprite _nextLabelImage, NextLabelImageType _nextType)
	{
		string key = string.Format("{0}_{1}", _target.GetInstanceID(), _nextType);

		if(!nextImageForLabelRegistry.ContainsKey(key))
		{
			nextImageForLabelRegistry.Add(key, new List<Sprite>());
		}

		// Duplicates are skipped, so queuing the same sprite twice before a consume shows it once.
		if(!nextImageForLabelRegistry[key].Contains(_nextLabelImage))
		{
			nextImageForLabelRegistry[key].Add(_nextLabelImage);
		}
	}

	public Sprite[] ConsumeNextImageForLabel(Transform _target, NextLabelImageType _nextType)
	{
		Sprite[] spriteArray = null;

		string key = string.Format("{0}_{1}", _target.GetInstanceID(), _nextType);

		if(nextImageForLabelRegistry.ContainsKey(key))
		{
			if(nextImageForLabelRegistry[key] != null)
			{
				spriteArray = nextImageForLabelRegistry[key].ToArray();
				// The copy is taken before Clear, so the returned array stays intact; a later call
				// for the same key returns an empty array rather than null.
				nextImageForLabelRegistry[key].Clear();
			}
		}

		return spriteArray;
	}

	#endregion
}
