/*
 * Turns a stat asset's per-level value ranges into a number. A level index picks a range, a
 * progress fraction reads inside it, and a tweak fraction blends toward the next level's reading;
 * a serializable wrapper adds a fallback value.
 */
using System;
using UnityEngine;

public class FighterStatSO : ScriptableObject
{
	[Serializable]
	public class Level
	{
		public float minValue;

		public float maxValue;

		public float GetValue(float _progress)
		{
			// Progress outside 0..1 is clamped, so with min 10 and max 20, 0.5 gives 15 and 1.4
			// gives 20.
			if (_progress > 1f || _progress < 0f)
			{
				_progress = Mathf.Clamp01(_progress);
			}
			return Mathf.Lerp(minValue, maxValue, _progress);
		}
	}

	[Serializable]
	public class SerializableFighterStat
	{
		public FighterStatSO stat;

		[Tooltip("Will be ovewritted in some stats")]
		public float defaultValue;

		public bool forceDebug;

		public float modiferByClass;

		public float GetValue(int _level, float _progress, float _metalevelTweak = 0f)
		{
			float value = stat.GetValue(_level, _progress, _metalevelTweak);
			// -1 is what the table returns for an empty levels array, so that result and
			// forceDebug both yield defaultValue.
			if (value == -1f || forceDebug)
			{
				value = defaultValue;
			}
			return value;
		}

		public float GetDebugValue()
		{
			return defaultValue;
		}

		public override string ToString()
		{
            return stat != null ? stat.ToString() : "Null";
		}
	}

	public StatType statType;

	public float powerWeight;

	public Level[] levels;

	public Sprite sprite;

	public float GetValue(int _level, float _progress, float _metalevelTweak = 0f)
	{
		if (levels == null || levels.Length == 0)
		{
			return -1f;
		}
		if (_level < 0)
		{
			_level = 0;
		}
		else if (_level >= levels.Length)
		{
			_level = levels.Length - 1;
		}
		// On the last level the next level is itself, so the tweak changes nothing; e.g. levels
		// {10,20} and {30,40}, level 0, progress 0.5, tweak 0.5 blends 15 and 35 into 25.
		int nextLevel = _level + 1;
		if (nextLevel >= levels.Length)
		{
			nextLevel = _level;
		}
		Level level = levels[_level];
		Level level2 = levels[nextLevel];
		float value = level.GetValue(_progress);
		float value2 = level2.GetValue(_progress);
		return Mathf.Lerp(value, value2, _metalevelTweak);
	}

	public int GetIntValue(int _level, float _progress)
	{
		// Rounds up with no tweak, so 14.2 becomes 15.
		return Mathf.CeilToInt(GetValue(_level, _progress));
	}

	public static FighterStatSO LoadStat(string _fighterStatSO)
	{
		FighterStatSO fighterStatSO = Resources.Load<FighterStatSO>("Fighter Stats/" + _fighterStatSO);
		if (fighterStatSO == null)
		{
			Debug.LogError("Missing Stat: " + _fighterStatSO);
		}
		return fighterStatSO;
	}
}
