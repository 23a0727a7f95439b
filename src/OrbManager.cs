/*
 * Keeps orb counts under "COLOR_SIZE" keys in two parallel stores, a plain int dictionary and a
 * ScrambledInt dictionary, and GameFSM.useScrambledData picks which store reads use. Initialize
 * and OverwriteResources load the plain counts first, and OverwriteScrambledData then adds any
 * scrambled entries that are missing from them. Add and Substract change both stores and raise
 * OnOrbsModified with the value from before the change. Static helpers build and split keys and
 * look up localized text, and Instance holds the most recently awakened manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class OrbManager : MonoBehaviour
{
	/// <summary>
	/// NONE is a real member, so key loops over these enums also produce NONE keys.
	/// </summary>
	public enum OrbColor { NONE, BLUE, GREEN, ORANGE, PINK }
	public enum OrbSize { NONE, SMALL, MEDIUM, BIG }

	/// <summary>
	/// currentValue is the count before the change, and valueDiff is a positive amount for both
	/// adding and subtracting.
	/// </summary>
	public delegate void OrbModifyHandler(string key, int currentValue, int valueDiff, UnityEngine.Transform source);
	public event OrbModifyHandler OnOrbsModified;

	public static OrbManager Instance { get; private set; }
	public bool Initialized { get; private set; }


	protected virtual void Awake()
	{
		Instance = this;
	}

	protected virtual void OnDestroy()
	{
		Instance = null;
	}

	public static string GetKey(OrbColor _color, OrbSize _size)
	{
		// For example, BLUE and MEDIUM give "BLUE_MEDIUM"; GetOrbColor and GetOrbSize split on '_'
		// to reverse this.
		return string.Format("{0}_{1}", _color.ToString(), _size.ToString());
	}

	public static OrbColor GetOrbColor(string _orb)
	{
	    // No enum name contains '_', so piece 0 is the color and piece 1 the size; Enum.Parse
	    // throws on a name it does not know.
	    string color = _orb.Split('_')[0];
	    return (OrbColor)Enum.Parse(typeof(OrbColor), color);
    }

    public static OrbSize GetOrbSize(string _orb)
    {
        var size = _orb.Split('_')[1];
        return (OrbSize)Enum.Parse(typeof(OrbSize), size);
    }

    public static string GetLocalizedColor(OrbColor _color)
	{
		switch (_color)
        {
            case OrbColor.BLUE:
                return RebornLocalization.Get("SCULPTOR_STATUE_MAIA");
            case OrbColor.GREEN:
                return RebornLocalization.Get("SCULPTOR_STATUE_VULCAN");
            case OrbColor.ORANGE:
                return RebornLocalization.Get("SCULPTOR_STATUE_MARS");
            case OrbColor.PINK:
                return RebornLocalization.Get("SCULPTOR_STATUE_JUNO");
            default:
                // NONE, or any other unlisted value, uses its own enum name as the localization
                // key.
                return RebornLocalization.Get(_color.ToString());
        }
    }

    public static string GetLoclaizedSize(OrbSize _size)
    {
        string locKey;

        switch (_size)
        {
            case OrbSize.BIG:
                locKey = "SCULPTOR_STATUE_BIG";
                break;
            case OrbSize.MEDIUM:
	            locKey = "SCULPTOR_STATUE_MEDIUM";
                break;
            case OrbSize.SMALL:
	            locKey = "SCULPTOR_STATUE_SMALL";
                break;
            default:
                locKey = _size.ToString();
                break;
        }

        return RebornLocalization.Get(locKey);
    }
    
    public static string GetLoclaizedDescription(OrbColor _color, bool _short)
    {
        string locKey;

        switch (_color)
        {
            case OrbColor.BLUE:
                locKey = _short ? "SCULPTOR_STATUE_BLUE_DESCRIPTION_SHORT" : "SCULPTOR_STATUE_BLUE_DESCRIPTION_LONG";
                break;
            case OrbColor.GREEN:
                locKey = _short ? "SCULPTOR_STATUE_GREEN_DESCRIPTION_SHORT" : "SCULPTOR_STATUE_GREEN_DESCRIPTION_LONG";
                break;
            case OrbColor.ORANGE:
                locKey = _short ? "SCULPTOR_STATUE_ORANGE_DESCRIPTION_SHORT" : "SCULPTOR_STATUE_ORANGE_DESCRIPTION_LONG";
                break;
            case OrbColor.PINK:
                locKey = _short ? "SCULPTOR_STATUE_PINK_DESCRIPTION_SHORT" : "SCULPTOR_STATUE_PINK_DESCRIPTION_LONG";
                break;
            default:
                locKey = _color.ToString();
                break;
        }

        return RebornLocalization.Get(locKey);
    }

	public void Initialize(GameData _gameData)
	{
		// The order matters: the plain counts must be loaded before the scrambled store is filled
		// in from them.
		Initialize(_gameData.orbs);
		OverwriteScrambledData(_gameData.scrambledOrbs, _gameData.orbs);
    }

    public void Initialize(Dictionary<string, int> _orbs)
	{
	    if (Initialized) return;

	    // A null or empty argument keeps the existing plain store.
	    quantities = _orbs != null && _orbs.Count > 0 ? _orbs : GetQuantities();
	    // The fill only runs when the store is still empty, and it seeds all 20 color and size
	    // pairs, NONE included, using GetOrbQuantity. Initialized is only set on this branch.
	    if (GetQuantities() == null || GetQuantities().Count == 0)
	    {
	        quantities = new Dictionary<string, int>();
	        string[] colorKeys = Enum.GetNames(typeof(OrbColor));
	        string[] sizeKeys = Enum.GetNames(typeof(OrbSize));
	        foreach (string color in colorKeys)
	        {
	            foreach (string size in sizeKeys)
	            {
	                string k = string.Concat(color, "_", size);
	                int amount = GetOrbQuantity(k);

	                if (GetQuantities().ContainsKey(k))
	                    GetQuantities()[k] += amount;
	                else
	                    GetQuantities().Add(k, amount);
	            }
	        }

	        Initialized = true;
	    }
	}

	public void OverwriteResources(GameData _gameData)
	{
	    OverwriteResources(_gameData.orbs);
	    OverwriteScrambledData(_gameData.scrambledOrbs, _gameData.orbs);
	}

	public void OverwriteResources(Dictionary<string, int> _orbs)
    {
        // scrambledData is not cleared here, so Add adds each value on top of any existing
        // scrambled entry. Each entry also raises OnOrbsModified with a current value of 0.
        quantities.Clear();
	    foreach (KeyValuePair<string, int> pair in _orbs)
        {
            Add(pair.Key, pair.Value);
        }
    }

	public void OverwriteScrambledData(Dictionary<string, ScrambledInt> _data, Dictionary<string, int> _fallback)
    {
        // Only keys that are missing get filled, so existing scrambled values stay even when they
        // differ from the plain count. The caller's dictionary is changed and then kept as the
        // store itself.
        foreach (var key in _fallback.Keys)
        {
            if (!_data.ContainsKey(key))
                _data[key] = new ScrambledInt(_fallback[key]);
        }

        scrambledData = _data;
    }

	private Dictionary<string, int> GetQuantities()
	{
		return quantities;
	}

	public void ResetAll()
	{
	    GetQuantities().Clear();
	    // Clearing both stores and the flag lets Initialize fill them again.
	    scrambledData.Clear();
	    Initialized = false;
	}

	public Sprite GetSprite(OrbColor _color, OrbSize _size)
	{
	    return orbsDefinition.GetSprite(_color, _size);
	}
	
	public Color GetColor(OrbColor _color)
	{
	    // The color is always looked up with SMALL as the size.
	    return orbsDefinition.GetRgbColor(_color, OrbSize.SMALL);
	}

	public void Add(OrbCollection _orb, Transform _source = null)
	{
		Add(_orb.GetKey(), _orb.quantity, _source);
	}

	public void Add(string _orb, int _quantity, Transform _source = null)
	{
		// A negative quantity changes nothing and raises no event; zero goes through and still
		// raises the event.
		if (GetQuantities() == null || _quantity < 0) return;

	    int currentValue = 0;
		if (GetQuantities().ContainsKey(_orb))
		{
			currentValue = GetQuantities()[_orb];
			GetQuantities()[_orb] += _quantity;
		}
		else
			GetQuantities().Add(_orb, _quantity);

		// A new scrambled entry is seeded from the count before the change; the Add below adds
		// _quantity.
		if (!scrambledData.ContainsKey(_orb))
		    scrambledData.Add(_orb, new ScrambledInt(currentValue));
		scrambledData[_orb].Add(_quantity);

		if (OnOrbsModified != null) OnOrbsModified(_orb, currentValue, _quantity, _source);
	}

	public void Substract(OrbCollection[] _resources, Transform _source = null)
	{
		for (int i = 0; i < _resources.Length; i++)
		{
			OrbCollection orb = _resources[i];
			Substract(orb.GetKey(), orb.quantity, _source);
		}
	}

	public void Substract(string _resource, int _quantity, Transform _source = null)
	{
		// The sign is dropped, so -3 and 3 both subtract 3.
		_quantity = Mathf.Abs(_quantity);
		var diff = GetOrbDiff(_resource, _quantity);
		// When the selected store lacks the key or holds too few, nothing changes and no event
		// fires; for example, holding 5 and asking for 7 gives a diff of -2.
		if (diff >= 0)
		{
			var currentValue = GetQuantities()[_resource];
			GetQuantities()[_resource] -= _quantity;

			if (!scrambledData.ContainsKey(_resource))
			    scrambledData.Add(_resource, new ScrambledInt(currentValue));
		    scrambledData[_resource].Subtract(_quantity);

            if (OnOrbsModified != null) OnOrbsModified(_resource, currentValue, _quantity, _source);
		}
	}

	public int GetOrbQuantity(string _resource)
	{
		if (GameFSM.useScrambledData)
		{
		    if (scrambledData != null && scrambledData.ContainsKey(_resource))
		        return scrambledData[_resource].GetUnsafeValue();
		}
		else
		{
		    if (GetQuantities() != null && GetQuantities().ContainsKey(_resource))
		        return GetQuantities()[_resource];

		}

		// This is 0 when the selected store is null or lacks the key.
		return 0;
	}

	public int GetOrbQuantity(OrbColor _color, OrbSize _size)
	{
	    var orbKey = GetKey(_color, _size);
		return GetOrbQuantity(orbKey);
    }

	public Dictionary<string, int> GetAllOrbs()
	{
		return quantities;
	}

	public Dictionary<string, ScrambledInt> GetAllOrbsScrambled()
	{
	    return scrambledData;
	}

	public OrbCollection GetOrb(string _key, int _value)
    {
        OrbColor color = GetOrbColor(_key);
        OrbSize size = GetOrbSize(_key);
	    // A malformed key throws while it is being parsed, before any collection is built.
	    OrbCollection orb = new OrbCollection(color, size, _value);

	    return orb;
    }

	public bool HasEnoughOrbs(OrbCollection[] _orbs)
	{
		for (int i = 0; i < _orbs.Length; i++)
		{
			OrbCollection orb = _orbs[i];

			// Each entry is checked on its own and equal keys are not summed; two entries of 3
			// both pass when 4 are held.
			if (!HasEnoughOrbs(orb.GetKey(), orb.quantity))
				return false;
		}

		return true;
	}

	public bool HasEnoughOrbs(string _orb, int _quantity)
	{
	    return GetOrbDiff(_orb, _quantity) >= 0;
	}

	public bool HasEnoughOrbs(OrbCollection _orb)
	{
	    if (!HasEnoughOrbs(_orb.GetKey(), _orb.quantity))
	        return false;

	    return true;
	}

	public int GetOrbDiff(string _resource, int _quantity)
	{

	    // A negative request returns int.MaxValue, so HasEnoughOrbs reports true for it.
	    if (_quantity < 0)
	        return int.MaxValue;

	    // -1 stays as the result for a key that is not present, so even a request for 0 of an
	    // unknown key reports not enough.
	    int diff = -1;
        if (GameFSM.useScrambledData)
        {
            if (scrambledData.ContainsKey(_resource))
                diff = scrambledData[_resource].GetUnsafeValue() - _quantity;
        }
	    else
        {
            if (GetQuantities().ContainsKey(_resource))
                diff = GetQuantities()[_resource] - _quantity;
        }


		return diff;
	}
}
