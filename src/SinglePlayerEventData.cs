/*
 * Holds one player's state in a single-player event: score, flags, stage index, path and city
 * transform ids, the HQ level when joined, and string extra data. RegisterExtraData adds a key or
 * overwrites it, UpdateExtraData only overwrites existing keys, and GetExtraData returns null for
 * a missing key. extraData is never created here, so it must be assigned before any extra-data
 * method is called.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public class SinglePlayerEventData
{
	public string eventId;

	public int currentScore;

	public bool isCompleted;

	public int stageIndex;

	public bool joined;

	public bool isNew;

	public bool isClaimed;

	public bool hasRewardToBeClaimed;

	public string pathTransformId;

	public string cityTransformId;

	public int playerHqLevelWhenJoined;

	public Dictionary<string, string> extraData;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public string GetPathId()
	{
		return pathTransformId;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public string GetCityId()
	{
		return cityTransformId;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetPathAndCityTrasnformId(string _path, string _city)
	{
		pathTransformId = _path;
		cityTransformId = _city;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetHqLevelForThisEvent(int _hqLevel)
	{
		playerHqLevelWhenJoined = _hqLevel;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool HasExtraData(string _key)
	{
		return extraData.ContainsKey(_key);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void RegisterExtraData(string _key, string _value)
	{
		// Adding null and then assigning makes the call an insert-or-overwrite.
		if (!extraData.ContainsKey(_key))
		{
			extraData.Add(_key, null);
		}
		extraData[_key] = _value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public string GetExtraData(string _key)
	{
		string result = null;
		// TryGetValue leaves result as null when the key is absent.
		this.extraData.TryGetValue(_key, out result);
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateExtraData(string _key, string _value)
	{
		// Unknown keys are ignored, unlike RegisterExtraData.
		if (this.extraData.ContainsKey(_key))
		{
			this.extraData[_key] = _value;
		}
	}
}
