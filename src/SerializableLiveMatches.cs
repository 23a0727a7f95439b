/*
 * Two catalog entries for live matches. The base entry holds a world map prefab path and a match
 * type that is written to JSON but is not marked for Unity serialization, so it is filled in
 * through SetMatchesType. The fixed variant adds fighter class restrictions, a skin colour
 * override, bonuses and a chained match that can be replaced.
 */
using UnityEngine;
using Newtonsoft.Json;
using System;

[Serializable]
public class SerializableLiveMatches :CollectionEntry
{
    #region Variables 
    [SerializeField, TextArea, JsonIgnore]
    
    private string m_developerNotes;

    [JsonProperty, SerializeField]
    private string m_worldMapPrefabPath;

    [JsonProperty]
    private LiveMatchesType m_securityLiveMatchType;

    #endregion

    #region Methods 

    public string GetId()
    {
        return this.id;
    }

    public string GetWorldMapPrefabPath()
    {
        return m_worldMapPrefabPath;
    }

    public void SetMatchesType(LiveMatchesType type)
    {
        m_securityLiveMatchType = type;
    }

    public LiveMatchesType GetMatchesType()
    {
        return m_securityLiveMatchType;
    }
    #endregion

}


[Serializable]
public class SerializableLiveMatchesFixed : SerializableLiveMatches
{

    public enum BonusType
    {
        None,
        DoubleXP,
        DougleReward
    }

    #region Variables 

    [JsonProperty, SerializeField]
    private FighterClassRestrictionsSV[] m_fighterClassRestrictions;

    [JsonProperty, SerializeField]
    private string m_eventSkinColorOverride;


    [JsonProperty, SerializeField]
    private BonusType[] m_specialBonuses;

    [JsonProperty, SerializeField]
    private SerializableChainedMatch m_chainedMatch;

    /// <summary>
    /// Not serialized, so the flag starts as false after loading and holds only what IsConfigured
    /// last set.
    /// </summary>
    private bool m_isConfigure=false;
    #endregion

    #region Methods

    public SerializableChainedMatch GetChainedMatch()
    {
        return m_chainedMatch;
    }

    public FighterClassRestrictionsSV[] GetFightersRestrictions()
    {
        return m_fighterClassRestrictions;
    }



    public string GetSkinColorOverride()
    {
        return m_eventSkinColorOverride;
    }

    /// <summary>
    /// Returns the flag set by IsConfigured.
    /// </summary>
    public bool HasToConfigure()
    {
        return m_isConfigure;
    }

    public void IsConfigured(bool configured)
    {
        m_isConfigure = configured;
    }

    /// <summary>
    /// Replaces the configured chained match with the one passed in.
    /// </summary>
    public void SetFixedFromRandomMatches(SerializableChainedMatch chainedMatch)
    {
        m_chainedMatch = chainedMatch;
    }
    #endregion

}
