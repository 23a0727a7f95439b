/*
 * Holds a player's saved state for one live event: stage, lives, rating, reward and join flags,
 * plus a dictionary of string extras. The extra-data methods need extraData to be non-null, and
 * its declaration has no initializer.
 */
using System.Collections.Generic;

public partial class LiveEventData
{
    public string eventId;
    public bool isCompleted;

    public int stageIndex;

    public bool isNew;
    public bool joined;
    public bool playBefore;
    public bool isClaimed;

    public bool hasRewardToBeClaimed;

    public string pathTransformId;
    public string cityTransformId;

    public int playerHqLevelWhenJoined;

    public int livesLeft;
    public int currentElo;

    public RewardsRegistry.SaveableRegistry eventReward;

    public string GetPathId()
    {
        return pathTransformId;
    }

    public string GetCityId()
    {
        return cityTransformId;
    }

    public void SetPathAndCityTrasnformId(string _path, string _city)
    {
        pathTransformId = _path;
        cityTransformId = _city;
    }

    public void SetHqLevelForThisEvent(int _hqLevel)
    {
        playerHqLevelWhenJoined = _hqLevel;
        return;
    }

    public bool HasExtraData(string _key)
    {
        return extraData.ContainsKey(_key);
    }

    public void RegisterExtraData( string _key , string _value )
    {
        // Adding the key first makes this an upsert, so registering an existing key overwrites its
        // value.
        if (extraData.ContainsKey(_key) == false)
        {
            extraData.Add(_key, null);
        }

        extraData[_key] = _value;
    }

    public string GetExtraData(string _key)
    {
        string val = null;
        // TryGetValue leaves val null for a missing key, so a missing key and a stored null return
        // the same result.
        extraData.TryGetValue(_key, out val);

        return val;
    }

    public void UpdateExtraData(string _key, string _value)
    {
        // Unlike RegisterExtraData, this silently ignores keys not yet registered.
        if (extraData.ContainsKey(_key))
        {
            extraData[_key] = _value;
        }
    }

    /// <summary>
    /// Resets progress and lives for a new run, but keeps extraData, the ids, the joined HQ level
    /// and currentElo.
    /// </summary>
    public void RestartEvent(int totalLife)
    {
        isClaimed = false;
        hasRewardToBeClaimed = false;

        livesLeft = totalLife;
        eventReward = null;

        stageIndex = -1;
        isCompleted = false;
        joined = false;

        generationDataForSnapshots = null;
    }

    public Dictionary<string, string> extraData;
}
