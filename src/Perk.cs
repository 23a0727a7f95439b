/*
 * ScriptableObject for a clan perk, holding its type, icon, localization keys and a per-level
 * table of unlock levels and bonus fractions. GetDataPerk picks a level entry by clan level. The
 * description methods fill the [VALUE] and [COLOR] placeholders of the localized text from one
 * entry's bonus.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "Perks/Perk", fileName = "Perk")]
[Serializable]
public class Perk : ScriptableObject
{
    [SerializeField] private PerkType boosterType;
    [SerializeField] private Data[] levels;
    [SerializeField] private Sprite icon;
    [SerializeField] private string nameKey;
    [SerializeField] private string descKey;

    public Data[] Levels => levels;

    public PerkType BoosterType
    {
        get => boosterType;

        set => boosterType = value;
    }

    public Data GetDataPerk(int _clanLevel)
    {
        // The clan level is shifted by one, so _clanLevel 2 matches entries with availableAtLevel
        // up to 3. Scanning backwards returns the last entry that qualifies, or null if none does.
        var levelAtUse = _clanLevel + 1;
        for (var i = levels.Length - 1; i >= 0; i--)
            if (levels[i].availableAtLevel <= levelAtUse)
                return levels[i];

        return null;
    }

    public Sprite GetPerkIcon()
    {
        return icon;
    }

    public string GetPerkName()
    {
        return RebornLocalization.Get(nameKey);
    }

    public string GetPerkDesc(int clanLevel, int maxValue, bool active = true)
    {
        // Here clanLevel indexes levels directly, with no shift. For example, maxValue 200 and
        // bonusValue 0.15 give 30.
        var bonusValueFloat = maxValue * levels[clanLevel].bonusValue;

        var bonusValue = Mathf.RoundToInt(bonusValueFloat);

        var localizatedDesc = RebornLocalization.GetAndReplace(descKey, "[VALUE]", string.Format("{0}", bonusValue));

        localizatedDesc = SetActiveColor(active, localizatedDesc);

        return localizatedDesc;
    }

    public string GetPerkDesc(int clanLevel, bool active = true)
    {
        var localizatedDesc = RebornLocalization.GetAndReplace(descKey, "[VALUE]",
            string.Format("{0}%", (levels[clanLevel].bonusValue * 100).ToString()));

        localizatedDesc = SetActiveColor(active, localizatedDesc);

        return localizatedDesc;
    }

    private static string SetActiveColor(bool active, string localizatedDesc)
    {
        if (active)
            localizatedDesc = localizatedDesc.Replace("[COLOR]", "#9754FFFF");
        else
            localizatedDesc = localizatedDesc.Replace("[COLOR]", "#9E9E9EFF");

        return localizatedDesc;
    }

    public bool isActive(int perkLevel, int clanLevel)
    {
        // Unlike GetDataPerk, the clan level is compared without adding one.
        return levels[perkLevel].availableAtLevel <= clanLevel;
    }

    public int GetPerkUnlockLevel(int level)
    {
        return levels[level].availableAtLevel;
    }

    [Serializable]
    public class Data
    {
        public int availableAtLevel;

        [global::UnityEngine.RangeAttribute(0, 1)]
        public float bonusValue;
    }
}
