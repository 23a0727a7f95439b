/*
 * Manages clan donation bonuses. RegisterDonation looks up the DonationsParameters entry for a
 * resource, turns the donation into one or more BonusData records in GameFSM.gameData with an
 * expiry based on server time, and then refreshes the city entities that bonus type affects.
 * Storing and querying a bonus both use the key from GenerateFakeIdForBonusData, so both sides
 * must build it the same way. InitializeBuilding purges expired bonuses when the building loads.
 * Remaining time is measured against TimeManager's UTC clock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ClanBuilding : Building
{
    [Serializable]
    public partial class DonationsParameters
    {
        /// <summary>
        /// RegisterDonation uses this to create one bonus per fighterStats entry instead of a
        /// single bonus.
        /// </summary>
        public bool AffectsFighter()
        {
            return bonusType == BonusTypes.FIGHTER_STATS;
        }

        public float GetValueAtLevel(int _donationLevel)
        {
            float result;
            // Out-of-range levels read the nearest end of the table. With five values, level 7
            // reads index 4 and level -1 reads index 0.
            int clampedLevel = Mathf.Clamp(_donationLevel, 0, bonusLevelValues.Length - 1);
            result = bonusLevelValues[clampedLevel];

            return result;
        }

        public string GenerateFakeIdForBonusData()
        {
            // Builds the key as "resource_bonusType". It has no fighter name, so every fighter
            // bonus from one donation shares the same id.
            string key = string.Format("{0}_{1}", this.associatedResource, this.bonusType);
            return key;
        }
    }

    public ClanBuilding()
    {
    }


    public bool IsPlayerPartOfAClan()
    {
        // Returns true on every call, with no check of clan membership.
        return true;
    }

    public int GetMaxOfferAllowed()
    {
        // GetLevel is treated as 1-based here, so level 1 reads index 0.
        var maxOffer = this.orbsActivationCostByLevel[this.GetLevel() - 1];
        return maxOffer;
    }

    public int GetMaxCapacity(int _currentLevel)
    {
        // Unlike the parameterless overload, this indexes directly, so callers must pass a 0-based
        // index.
        return this.maxCapacityForLevel[_currentLevel];
    }

    public int GetMaxCapacity()
    {
        var maxCapacityInOrbs = this.maxCapacityForLevel[this.GetLevel() - 1];
        return maxCapacityInOrbs;
    }

    public override void InitializeBuilding(BuildingData _buildingData)
    {
        base.InitializeBuilding(_buildingData);

        // Skips the purge loop when no donation is stored.
        if (!GameFSM.gameData.HasSomeDonationActive())
        {
            return;
        }

        for (var index = 0; index < GameFSM.gameData.clanDonationsBonuses.Count; index++)
        {
            BonusData bonusData = GameFSM.gameData.clanDonationsBonuses[index];
            float timeLeft = (float)this.GetBonusRemainingSeconds(bonusData);

            if (timeLeft <= 0)
            {// Time has expired, remove this bonus
                // The step back makes the element shifted into this slot get checked next. Without
                // it, two adjacent expired bonuses would leave the second one behind. A bonus
                // expiring exactly now counts as expired.
                GameFSM.gameData.clanDonationsBonuses.RemoveAt(index);
                index--;
            }
        }
    }

    public bool IsSomeDonationActive()
    {
        bool result = GameFSM.gameData.HasSomeDonationActive();

        return result;
    }

    /// <summary>
    /// Returns true only when a stored bonus matches this resource's key. The bonus is not checked
    /// for expiry, so the time left can be negative until InitializeBuilding purges it.
    /// </summary>
    public bool IsDonationActive(ResourceTypes _resourceType, DateTime _dateTimeNow, out float _timeLeftInSeconds, out BonusData activeBonus)
    {
        bool result = false;
        _timeLeftInSeconds = 0;
        activeBonus = null;

        ClanBuilding.DonationsParameters donationParameters = this.SearchDonationParameters(_resourceType);

        if (donationParameters != null)
        {
            string fakeIdBonusData = donationParameters.GenerateFakeIdForBonusData();
            BonusData bonusData = GameFSM.gameData.GetDonationBonusData(fakeIdBonusData);

            if (bonusData != null)
            {
                activeBonus = bonusData;
                result = true;

                _timeLeftInSeconds = (float)this.GetBonusRemainingSeconds(bonusData);
            }
        }

        return result;
    }

    public BonusData GetFirstActiveDonation()
    {
        BonusData result = null;

        if (!IsSomeDonationActive())
            return null;

        // Takes the first entry in stored order, with no comparison of expiry times.
        result = GameFSM.gameData.clanDonationsBonuses[0];

        return result;
    }

    public void RegisterDonation(ResourceTypes _resourceType, int _donationLevel)
    {
        DonationsParameters donationParameters = SearchDonationParameters(_resourceType);

        if (donationParameters == null)
            return;

        BonusData[] bonusDatasToRegister = null;

        if (donationParameters.AffectsFighter())
        {
            int fightersCount = donationParameters.fighterStats.Length;

            bonusDatasToRegister = new BonusData[fightersCount];

            for (int index = 0; index < fightersCount; index++)
            {
                string fighterName = donationParameters.fighterStats[index].name;
                // Each fighter stat entry gets its own record tagged with that fighter's name.
                BonusData bonusData = new BonusData("ClanBuilding", donationParameters.bonusType, _donationLevel, fighterName);

                bonusDatasToRegister[index] = bonusData;
            }
        }
        else
        {
            BonusData bonusData = new BonusData("ClanBuilding", donationParameters.bonusType, _donationLevel, null);

            bonusDatasToRegister = new BonusData[] { bonusData };
        }

        DateTime lServerTimeUTC = TimeManager.Instance.GetServerTime();
        DateTime expirationServerTime = lServerTimeUTC.AddHours(donationParameters.bonusDurationInHours);

        // The value is computed once from the clamped level and shared by every record of this
        // donation.
        float donationBonusValue = donationParameters.GetValueAtLevel(_donationLevel);

        for (int index = 0; index < bonusDatasToRegister.Length; index++)
        {
            BonusData bonusData = bonusDatasToRegister[index];
            // The same id is produced on every pass, since it depends only on the parameters
            // entry.
            string id = donationParameters.GenerateFakeIdForBonusData();

            GameFSM.gameData.AddDonationsBonus(bonusData, id, donationBonusValue, donationParameters.associatedResource, expirationServerTime);
        }

        // Runs after all records are added, so the refreshed entities see the new bonus.
        this.RefreshCityAfterDonationRegister(donationParameters.bonusType);
    }

    public void RemoveDonation(string _bonusId)
    {
        // The record is read before removal so its bonusType is still available for the refresh
        // afterwards.
        BonusData bonusData = GameFSM.gameData.GetDonationBonusData(_bonusId);

        if (bonusData == null)
            return;

        GameFSM.gameData.RemoveDonation(_bonusId);

        this.RefreshCityAfterDonationRegister(bonusData.bonusType);
    }

    public ClanBuilding.DonationsParameters SearchDonationParameters(ResourceTypes _resourceTypes)
    {
        ClanBuilding.DonationsParameters result = null;

        // The first entry with a matching resource wins, and later duplicates are ignored.
        for (int count = 0; count < this.donationsParametersTable.Length; count++)
        {
            if (this.donationsParametersTable[count].associatedResource == _resourceTypes)
            {
                result = this.donationsParametersTable[count];
                break;
            }
        }

        return result;
    }

    public float GetDonationBonusValue(ResourceTypes _resourceType, int _donationLevel)
    {
        float result;
        DonationsParameters donationParameters = SearchDonationParameters(_resourceType);

        if (donationParameters != null)
        {
            result = donationParameters.GetValueAtLevel(_donationLevel);
        }
        else
        {
            // A resource with no parameters entry yields a bonus value of 0.
            result = 0;
        }

        return result;
    }

    private void RefreshCityAfterDonationRegister(BonusTypes bonusType)
    {
        List<ProductionBuilding> productionBuildings;
        List<CityFighter> fighters;
        List<TrainingBuilding> trainingBuidings;

        // Bonus types without a case here trigger no refresh.
        switch (bonusType)
        {
            case BonusTypes.RESOURCES_PRODUCTION_RATE:
                {
                    productionBuildings = CityManager.Instance.GetEntitiesOfType<ProductionBuilding>();

                    for (int index = 0; index < productionBuildings.Count; index++)
                    {
                        productionBuildings[index].RefreshActions();
                    }
                }
                break;

            case BonusTypes.FIGHTER_STATS:
                {
                    // Refresh fighter stats
                    fighters = CityManager.Instance.fighterEntities;

                    for (int index = 0; index < fighters.Count; index++)
                    {
                        fighters[index].RefreshStats();
                    }
                }
                break;

            // This bonus type affects both infirmaries and training buildings, so both are
            // refreshed.
            case BonusTypes.HEALING_TRAINING_TIME:
                {
                    List<Infirmary> infirmaries = CityManager.Instance.GetEntitiesOfType<Infirmary>();

                    for (int index = 0; index < infirmaries.Count; index++)
                    {
                        infirmaries[index].RefreshActions();
                    }

                    trainingBuidings = CityManager.Instance.GetEntitiesOfType<TrainingBuilding>();

                    for (int index = 0; index < trainingBuidings.Count; index++)
                    {
                        trainingBuidings[index].RefreshActions();
                    }
                }
                break;
        }
    }

    public double GetBonusRemainingSeconds(BonusData _bonusData)
    {
        double result;
        // The result is negative once the expiration date has passed, which is what the purge in
        // InitializeBuilding tests for.
        TimeSpan timeSpan = _bonusData.expirationDate - TimeManager.Instance.GetUTCNow();
        result = timeSpan.TotalSeconds;

        return result;
    }

    public int GetCalculatedMaxRequestOrbs()
    {
        // Starts from a fixed base of 15 orbs. For example, a perk bonusValue of 0.2 adds round(15
        // × 0.2) = 3, giving 18. If the callback runs more than once, each run scales the already
        // raised total. The empty second callback leaves the base unchanged.
        int maxCapacity = 15;

        //clan perks boost
        PerksManager.instance.PerkAction(PerkType.CLAN_BOOST, (Perk perk, Perk.Data perkData) =>
        {
            float perkBonusValue = maxCapacity * perkData.bonusValue;
            maxCapacity += Mathf.RoundToInt(perkBonusValue);
        }, () => { });

        return maxCapacity;
    }
}
