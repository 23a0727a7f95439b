/*
 * Singleton that works out which perks are active at the current clan level. It looks each perk up
 * by type in the perks array and asks that perk for its data at the level. A perk counts as active
 * when it returns non-null data, and lookups that throw are turned into null. The clan level comes
 * from Clan.GetLevel, with a nonzero result cached in the game data and a zero result replaced by
 * that cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public partial class PerksManager : MonoBehaviour
{
    public bool ForceClanLevel { get => forceClanLevel; set => forceClanLevel = value; }
    public int ClanLevelForced { get => clanLevelForced; set => clanLevelForced = value; }
    public static PerksManager instance
    {
        get
        {
            // Searches the scene only while no live instance is cached; the getter returns null if
            // no PerksManager exists.
            if (_instance == null)//Checks if there already exists a value for the singelton and if not finds one in the scene.
            {
                _instance = FindObjectOfType<PerksManager>();//set instance.
            }
            return _instance;
        }
    }
    private void Awake()
    {
        // Keeps the manager across scene loads so the cached singleton stays valid.
        DontDestroyOnLoad(this);
    }
    public void PerkAction(PerkType _perkType, Action<Perk, Perk.Data> _onPerkOk, Action _onPerkNotOk)
    {
        Perk perk = GetPerk(_perkType);
        Perk.Data perkData = GetDataPerk(perk);
        // Exactly one callback runs: an unknown perk type or a failed data lookup both take the
        // not-ok path.
        if (perk !=null && perkData!=null)
        {
            _onPerkOk.Invoke(perk, perkData);
        }
        else
        {
            _onPerkNotOk.Invoke();
        }
    }

    public List<PerkData> GetActivePerks()
    {
        List<PerkData> perkDatas = new List<PerkData>();
        for (int i = 0; i < perks.Length; i++)
        {

            Perk.Data data = GetDataPerk(perks[i]);
            if (data != null)
            {
                PerkData perkData = new PerkData(perks[i], data);
                perkDatas.Add(perkData);
            }
        }
        return perkDatas;
    }
    public Perk[] GetAllPerks()
    {
        return perks;
    }
    public float GetPerkValueInCurrenteLevel(PerkType perkType)
    {
        float perkValue=0;
        var perk = GetPerk(perkType);
        // An unknown perk type yields no data, so the value stays 0.
        var perkData = perk?.GetDataPerk(GetLevelClan());
        if (perkData != null)
        {
            // The bonus is scaled by 100, so 0.15 becomes 15.
            perkValue = perkData.bonusValue*100;
        }
        return perkValue;

    }

    private Perk GetPerk(PerkType _typePerk)
    {
        for (int i = 0; i < perks.Length; i++)
        {
            Perk perk = perks[i];
            // If two perks share a type, the first in the array wins.
            if (perk.BoosterType == _typePerk)
            {
                return perk;
            }
        }
        return null;
    }
    private Perk.Data GetDataPerk(Perk _perk)
    {
        // A null perk throws here and, like any exception from the lookup, yields null.
        try
        {
            int levelClan = GetLevelClan();
            return _perk.GetDataPerk(levelClan);
        }
        catch (Exception)
        {
            return null;
        }
    }
    private Perk.Data GetDataPerk(PerkType _typePerk)
    {
        Perk perk = GetPerk(_typePerk);
        return GetDataPerk(perk);
    }
  public int GetLevelClan()
    {
        int levelClan = Clan.GetLevel();

        // Zero means no level is known, so the last nonzero level stored in game data is used
        // instead.
        if (levelClan != 0)
        {
            GameFSM.gameData.clanLevel = levelClan;
        }
        else
        {
            levelClan = GameFSM.gameData.clanLevel;
        }

        return levelClan;
    }
    public bool ThisPerkIsActive(PerkType perkType)
    {
        bool result = false;

        List<PerkData> perks = GetActivePerks();

        for (int i = 0; i < perks.Count; i++)
        {
            if (perks[i].perk.BoosterType == perkType)
            {
                result = true;
            }
        }
     
        return result;
    }  

    public partial class PerkData
    {
        public Perk.Data data;

        public PerkData(Perk _perk, Perk.Data _data)
        {
            perk = _perk;
            data = _data;
        }
    }
}
