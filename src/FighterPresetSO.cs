/*
 * Stores a fighter preset as a ScriptableObject asset of plain data with no logic. Most groups of
 * values have a bool flag declared just before them, such as setName before fighterName or
 * setRarity before minRarity and maxRarity. The serializable FighterStatueEquipmentOptions class
 * below it pairs a generate flag with a rarity for each of five equipment slots: right, left, two
 * utility slots and helmet.
 */
using UnityEngine;

public class FighterPresetSO : ScriptableObject
{

	
	public bool setName;
	public string fighterName;
	public bool setRarity;
	/// <summary>
	/// minRarity and maxRarity are the lower and upper ends of a rarity range, grouped under the
	/// setRarity flag.
	/// </summary>
	public Rarity minRarity;
	public Rarity maxRarity;
	public bool setType;
	public FighterTypes type;
	public bool setPrefabs;
	public string visualPrefab;
	public EquipableItemPrefab rightSlotItem;
	/// <summary>
	/// The right, left and helmet slots each have a fixed item plus an array of alternative items.
	/// The two utility slots only have a fixed item.
	/// </summary>
	public EquipableItemPrefab[] rightSlotRandomItems;
	public EquipableItemPrefab leftSlotItem;
	public EquipableItemPrefab[] leftSlotRandomItems;
	public EquipableItemPrefab helmetSlot;
	public EquipableItemPrefab[] helmetSlotRandomItems;
	public EquipableItemPrefab utility1Slot;
	public EquipableItemPrefab utility2Slot;

	public string combatPrefab;


	public string cityPrefab;
	public bool setRightSlot;
	public bool setLeftSlot;
	public bool setHelmetSlot;

	public bool setUtility1Slot;
	public bool setUtility2Slot;


	public bool setSkillsAutomatically;
	public bool setActiveSkills;
	public ActiveSkillSO.ActiveSkillSOSerializable[] activeSkills;
	public bool setPassiveSkills;
	public PassiveSkillSO.PassiveSkillSOSerializable[] passiveSkills;
	public FighterStatModifierSO.SerializableFighterStatModifier[] customEnemyModifiers;


	public bool setUnlocks;
    public UnlockTypes[] unlockTypes;
    public int[] unlockLevels;
    public int[] unlockLevelsMax;



    public bool setPremiumSkinConfig;
    public SkinConfigsPackSO premiumSkinConfigsPack;

    public bool setSkinConfig;
	public SkinConfigScriptableObject skinConfig;

	public bool setMtlvl;
    public int rank;
    public int level;

	public bool setPower;
	public bool setRealPowerForDevelopment;
    public int power;

	public bool setTraining;
	public int minTraining;
	public int maxTraining;

	public bool avoidHelmet;
}

[System.Serializable]
public class FighterStatueEquipmentOptions
{

    //RIGHT
    public bool generateRightItem;
    public Rarity rightItemRarity;

    //LEFT
    public bool generateLeftItem;
    public Rarity leftItemRarity;

    //UTIL1
    public bool generateUtil1Item;
    public Rarity util1Rarity;

    //UTIL2
    public bool generateUtil2Item;
    public Rarity util2Rarity;

    //HELMET
    public bool generateHelmetItem;
    public Rarity helmetRarity;
}
