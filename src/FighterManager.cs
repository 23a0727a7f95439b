/*
 * Keeps a scene-wide FighterManager reference and three shared experience modules, and builds new
 * FighterData for statue summons and for AI opponents. Awake stores the instance and copies the
 * modules from GameFSM's prefabs, so it has to run before anything reads Instance or the Exp
 * modules. GetRandomStatueFighter chooses a fighter type and unlock group, then a rarity, then a
 * look, each by a weighted loot-table draw filtered by a predicate, and then fills a FighterData
 * with level, experience, prefabs, skills and customization. GenerateBunchOfAIFighterData calls
 * GenerateAIFighterData once per requested fighter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System.Linq;
using System;
using UnityEngine.Purchasing.Security;

public partial class FighterManager : MonoBehaviour {

    public delegate void OnAddExp(int levels);
    public event OnAddExp OnAddExpHandler;

    public delegate void HealthModified(float deltaHP);
    public event HealthModified OnHealthModified;

    /// <summary>
    /// Set in Awake. It stays null until an Awake runs, and the most recent Awake overwrites it.
    /// </summary>
    private static FighterManager instance;

    public static FighterManager Instance {
        get { return instance; }
    }

    /// <summary>
    /// The three module fields are static, so every FighterManager shares them, and they keep their
    /// values after the component is destroyed.
    /// </summary>
    private static ExperienceModuleGeneric _expModule;

    public static ExperienceModuleGeneric ExpModule {
        get { return _expModule; }
        private set { _expModule = value; }
    }

    private static ExperienceModuleGeneric _expOldModule;

    public static ExperienceModuleGeneric ExpModuleOld {
        get { return _expOldModule; }
        private set { _expOldModule = value; }
    }

    private static ExperienceModuleGeneric _expModuleHero;

    public static ExperienceModuleGeneric ExpModuleHero {
        get { return _expModuleHero; }
        private set { _expModuleHero = value; }
    }

    void Awake() {
        instance = this;
        // GameFSM.Instance must already exist when this Awake runs, or the access throws.
        ExpModule = GameFSM.Instance.prefabs.fighterExperienceModule;
        ExpModuleOld = GameFSM.Instance.prefabs.fighterExperienceModuleOld;
        ExpModuleHero = GameFSM.Instance.prefabs.fighterExperienceModuleHero;
    }

    #region LevelData

    public delegate void OnLevelUp(FighterData.LevelData _data);

    public event OnLevelUp onLevelUp;

    #endregion
    
	public FighterData GetRandomStatueFighter(StatueSO _statue, int _hqLevel, List<FighterTypes> _fighterTypes = null)
    {
        FighterTypes type = FighterTypes.ALL;
        FighterTypeUnlockSO.UnlockGroup group = FighterTypeUnlockSO.UnlockGroup.NONE;

        // A non-null result means the statue grants a fixed unlock group at this HQ level. Null
        // means the class is drawn at random below.
        FighterTypeUnlockSO.UnlockGroupSerializableContent newFighterUnlock =  _statue.GetUnlockGroupContent(_hqLevel);
        if (newFighterUnlock == null)
        {
            // When _fighterTypes is given, it replaces the list of types available at the HQ
            // level.
            List<FighterTypes> fightersTypesAtHqLvl = _fighterTypes == null ? fighterTypeUnlockTable.GetFighterTypesAtHqLevel(_hqLevel, true) : _fighterTypes; ;
            List<FighterTypeUnlockSO.UnlockGroup> unlocksAvailable = fighterTypeUnlockTable.GetUnlocksGroups(_hqLevel, true);

            Predicate<GenericLootInfo> iLootInfoPredicate = (item) =>
            {
                // Each loot item ID is parsed as an UnlockGroup name, and Enum.Parse throws on an
                // ID that is not a member. An item passes only if its group's fighter type is in
                // the allowed list.
                return fightersTypesAtHqLvl.Contains(fighterTypeUnlockTable.SearchUnlockGroup((FighterTypeUnlockSO.UnlockGroup)Enum.Parse(typeof(FighterTypeUnlockSO.UnlockGroup), item.ID)).fighterType);
            };

            StaticLootTable LootTable = Resources.Load<StaticLootTable>("LootTables/InitialTable/FighterClassTable");

            RandomItemOptions rio = new RandomItemOptions(Rarity.NONE, string.Empty, false);
            StaticLootItem result = LootTable.RandomItem(rio, -1, iLootInfoPredicate);
            group = (FighterTypeUnlockSO.UnlockGroup)Enum.Parse(typeof(FighterTypeUnlockSO.UnlockGroup), result.ID);
            type = fighterTypeUnlockTable.SearchUnlockGroup(group).fighterType;
        }
        else
        {
           // If the group is flagged as unlocked by in-app purchase, that flag is removed.
           // Otherwise the group is registered as newly unlocked.
           if(GameFSM.gameData.IsThisFigtherUnlockByInApp(newFighterUnlock.unlockGroup))
           {
                GameFSM.gameData.RemoveFigtherUnlockedByInApp(newFighterUnlock.unlockGroup);
           }
           else
           {
                GameFSM.gameData.RegisterNewFighterUnlocked(newFighterUnlock.unlockGroup);
           }

            type = newFighterUnlock.fighterType;
            group = newFighterUnlock.unlockGroup;
        }

       

        Rarity rarity = Rarity.NONE;

        // During the statue tutorial stage the rarity is fixed at R2 instead of being drawn.
        if (Tutorial.Instance != null && Tutorial.Instance.ActiveStage != null && Tutorial.Instance.ActiveStage.GetType() == typeof(StatueTutorial))
        {
            rarity = Rarity.R2;
        }
        else
        {
            Predicate<GenericLootInfo> iLootInfoPredicate = (item) =>
            {
                // The lambda reads rarity when RandomItem calls it, which is before the assignment
                // below, so it compares against Rarity.NONE.
                return item.Condition == null || (int)rarity >= int.Parse(item.Condition) - 1;
            };
            StaticLootTable LootTable = Resources.Load<StaticLootTable>("LootTables/Rarity/GladiatorRarityLootTable");
            RandomItemOptions rio = new RandomItemOptions(Rarity.NONE, string.Empty, false);
            StaticLootItem result = LootTable.RandomItem(rio, -1, iLootInfoPredicate);                       
            // Loot IDs are one-based, so an ID of "3" becomes the Rarity whose integer value is 2.
            rarity = (Rarity)(int.Parse(result.ID) - 1);
        }

        bool matched = false;
        List<FighterTypeUnlockSO.SerializableContent> unlockedFighters = new List<FighterTypeUnlockSO.SerializableContent>();
        // If nothing matches the drawn rarity, the rarity moves to the next enum value and the
        // lookup repeats, stopping at a match or once it reaches C1.
        do
        {
            unlockedFighters = fighterTypeUnlockTable.GetUnlockedFighters(_hqLevel, type, rarity, group,out matched);
            if (!matched)
            {
                rarity = (Rarity)((int)rarity + 1);
            }
        }while(!matched && rarity < Rarity.C1);
        // As a last resort the lookup is tried with Rarity.NONE. If that also fails, only an error
        // is logged.
        if(!matched)
        {
            rarity = Rarity.NONE;
            unlockedFighters = fighterTypeUnlockTable.GetUnlockedFighters(_hqLevel, type, rarity, group,out matched);
            if (!matched)
            {
                Debug.LogError("No Fighters on list");
            }
        }

        // When the statue grants a new unlock group, entries still NOT_UNLOCKED are dropped from
        // the list, and so from the draw below.
        if (newFighterUnlock != null)
            unlockedFighters.RemoveAll((item) => { return item.state == FighterTypeUnlockSO.SerializableContent.State.NOT_UNLOCKED; });

       
        // The predicate keeps only loot items whose ID is in unlockedFighters: the looks of the
        // class, rarity and group chosen above.
        Predicate<GenericLootInfo> iLootInfoPredicate2 = (item) =>
        {
            return unlockedFighters.Exists((itemAux) =>
            {
                return item.ID.Equals(itemAux.ID);
            });

        };
        RandomItemOptions rio2 = new RandomItemOptions(Rarity.NONE, string.Empty, false);
        // The table is loaded as AutoStaticLootTable and used through its StaticLootTable base
        // type.
        StaticLootTable LootTable2 = Resources.Load<AutoStaticLootTable>("LootTables/AutoLootTableGladiators");
        StaticLootItem result2 = LootTable2.RandomItem(rio2, -1, iLootInfoPredicate2);
        string fighterClassIdentifier = result2.ID;

        
        GladiatorClass gladiatorClass = GetFighterClass(type);
        // The drawn ID is resolved within the class for the chosen type. When no CharacterInfo is
        // found, fighter stays null and the method returns null.
        CharacterInfo characterInfo = gladiatorClass.GetCharacterInfo(fighterClassIdentifier);

        FighterData fighter = null;
        if (characterInfo != null)
        {
            fighter = new FighterData(new FighterData.LevelData());
            fighter.InitializeInventory();
            fighter.rarity = rarity;
            fighter.type = type;
            fighter.normalizedHealth = 1;
            // The rank depends on whether the statue is equipped, and it sets both the level data
            // and the recorded initial rank.
            int rank = GetFighterRankForNewFighters(_statue.equipedStatue);
            fighter.lvlData = GetLevelData(rank);
            fighter.initialRank = rank;
            // Experience is set to the total needed for the rank's meta level, so level and
            // experience start consistent. For example, a total of 1520.7 is stored as 1520.
            fighter.totalExperience = Mathf.FloorToInt(ExpModule.GetLevelTotalExp(fighter.lvlData.metaLvl));
            fighter.visualPrefab = characterInfo.visualPrefab;
            fighter.combatPrefab = characterInfo.combatPrefab;
            fighter.cityPrefab = characterInfo.cityPrefab;            
            GenerateFighterFixedSkills(fighter);
            // fighter is passed by ref, so the call can replace the instance that is returned.
            RandomCustomizationForFighterData(ref fighter, !_statue.equipedStatue,true,false,false, _statue.equipmentOptions);                       
        }
        if(fighter == null)
        {
        Debug.Log("Null");
        }
        return fighter;
    }

    /// <summary>
    /// Every fighter uses the same type, power and meta level, and zero or a negative quantity
    /// returns an empty list.
    /// </summary>
    public List<FighterData> GenerateBunchOfAIFighterData(FighterTypes _type, int _power, int _quantity, int _combatMetalevel)
    {
        List<FighterData> fighters = new List<FighterData>();

        for (int i = 0; i < _quantity; i++)
        {
            // GenerateAIFighterData takes the meta level before the power, which is the reverse of
            // this method's parameter order.
            fighters.Add(GenerateAIFighterData(_type, _combatMetalevel, _power, false));
        }

        return fighters;
    }

}
