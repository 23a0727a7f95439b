/*
 * Describes one bonus that comes from a building, and records which buildings supply each bonus
 * type. A BonusData is keyed by an id built from its building, type, index and optional property.
 * RefreshValue copies a statue's value into the cache, and SetExpirationDate marks the bonus as
 * timed. The nested Group maps each bonus type to the ids of buildings that provide it, and drops
 * a type once its list empties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BonusData
{
    public string buildingId;
    public string bonusId;
    public BonusTypes bonusType;
    public int randomIndex;
    public string randomProperty;
    public float cachedValue;
    public bool hasExpirationDate;
    public ResourceTypes associatedResource;

    /// <summary>
    /// Only meaningful when hasExpirationDate is true; otherwise it keeps the default DateTime,
    /// which ToString still prints.
    /// </summary>
    public DateTime expirationDate;

    public BonusData()
    {
    }

    public BonusData(string _buildingId, BonusTypes _bonusType, int _randomIndex, string _randomProperty = null)
    {
        buildingId = _buildingId;
        bonusType = _bonusType;
        randomIndex = _randomIndex;
        randomProperty = _randomProperty;
        // The id is derived here, so changing these fields later leaves bonusId stale.
        bonusId = GenerateBonusId(_buildingId, _bonusType, _randomIndex, _randomProperty);
    }

    public static string GenerateBonusId(string _buildingId, BonusTypes _bonusType, int _randomIndex, string _randomProperty = null)
    {
        // A null property interpolates as empty, so building "b1", index 2 gives "b1_{type}_2_"
        // with a trailing underscore.
        var id = $"{_buildingId}_{_bonusType}_{_randomIndex}_{_randomProperty}";
        return id;
    }

    public void RefreshValue(SculptorStatue _statue)
    {
        cachedValue = _statue.GetBonusValue();
    }

    public void SetExpirationDate(DateTime _expirationDate)
    {
        this.hasExpirationDate = true;
        this.expirationDate = _expirationDate;
    }

    public override string ToString()
    {
        return $"Bonus {bonusType} Index:{randomIndex} RandomProperty:{randomProperty} Building:{buildingId} ExpirationDate:{expirationDate}";
    }

    public class Group
    {
        /// <summary>
        /// Must be assigned before any Group method runs, or each call throws on null.
        /// </summary>
        public Dictionary<BonusTypes, List<string>> bonuses; //brutal but enough for a group

        /// <summary>
        /// Creates the type's list even when the building is a duplicate; returns true only when
        /// the building id was newly added.
        /// </summary>
        public bool RegisterBonus(BonusData _bonusData)
        {
            bool result = false;

            if (!bonuses.ContainsKey(_bonusData.bonusType))
                bonuses.Add(_bonusData.bonusType, new List<string>());

            if (!bonuses[_bonusData.bonusType].Contains(_bonusData.buildingId))
            {
                bonuses[_bonusData.bonusType].Add(_bonusData.buildingId);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// A null bonus is ignored; every copy of the building id is removed, and an emptied type
        /// is dropped so HasBonus and HasSomeBonus report false.
        /// </summary>
        public void RemoveBonus(BonusData _bonus)
        {
            if (_bonus != null)
            {
                if (HasBonus(_bonus.bonusType))
                {
                    bonuses[_bonus.bonusType].RemoveAll(x => x == _bonus.buildingId);

                    if (bonuses[_bonus.bonusType].Count == 0)
                        bonuses.Remove(_bonus.bonusType);
                }
            }
        }

        /// <summary>
        /// Returns null, not an empty list, for an absent type; otherwise returns the stored list
        /// itself, so edits to it change the group.
        /// </summary>
        public List<string> GetBuildingsIds(BonusTypes _bonusType)
        {
            List<string> buildingsIds = null;
            if (HasBonus(_bonusType))
                buildingsIds = bonuses[_bonusType];

            return buildingsIds;
        }

        public bool HasBonus(BonusTypes _bonusType)
        {
            return bonuses.ContainsKey(_bonusType);
        }

        public bool HasSomeBonus()
        {
            return bonuses.Count > 0;
        }
    }
}
