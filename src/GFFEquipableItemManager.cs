/*
 * Builds equipment definitions from CSV tables, registers the scene's equipment prefabs for lookup
 * by path, and dresses spawned items in skin materials. Awake copies every prefab list into
 * directAccesItemList, keyed by infoPrefabPath, and then publishes the component through Instance.
 * GetItemPrefabObjectData checks that dictionary first and falls back to the base manager, so
 * lookups return prefabs from the base manager until Awake has run. ProcessEquipableItemCSV is
 * static and turns each row into an EquipableItemDefinition, deriving slot, fighter class, model
 * path, stat modifiers and damage conditions. AttachItem delegates to the base manager and then
 * swaps materials according to the definition's skin, while the query methods filter the same
 * prefab arrays by fighter type, slot or rarity.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public partial class GFFEquipableItemManager : ItemManager<EquipableItem, EquipableItemData, EquipableItemPrefab, EquipableItemDefinition> {
    /// <summary>
    /// Parsed from the upper-cased "Skin" CSV column, so a cell must match one of these names in
    /// any letter case. AttachItem treats NONE and NORMAL alike and leaves the material unchanged
    /// for both.
    /// </summary>
    public enum Skin { NONE, NORMAL, GOLD, SILVER, BRONZE, RUST, WOOD, DAMASCUS, CHEAP }


    /// <summary>
    /// Assigned only at the end of Awake, so it stays null until then;
    /// GetAverageItemRarityOfBestPlayerFighters resolves prefabs through it.
    /// </summary>
    public static GFFEquipableItemManager Instance { get; private set; }

    /// <summary>
    /// True for the five hand-held types, shield included. The CSV parser uses this to choose the
    /// weapon model folder and a fixed fighter class, and AttachItem uses it to choose the weapon
    /// material path.
    /// </summary>
    public static bool IsWeapon(EquipableType _type) {
        switch (_type) {
            case EquipableType.DUAL:
            case EquipableType.SPEAR:
            case EquipableType.ONEHAND:
            case EquipableType.TWOHANDS:
            case EquipableType.SHIELD:
                return true;
            default: return false;
        }
    }
    /// <summary>
    /// True only for UTIL1, UTIL2 and HELMET; these rows take their fighter class from the CSV
    /// instead of deriving it from the type.
    /// </summary>
    public static bool IsUtilOrHelmet(EquipableType _type) {
        bool aux = false;

        switch (_type) {
            case EquipableType.UTIL1:
            case EquipableType.UTIL2:
                aux = true;
                break;
            case EquipableType.HELMET: aux = true; break;
        }

        return aux;
    }
    /// <summary>
    /// True exactly when IsWeapon or IsUtilOrHelmet would be true. SCRAP, FORGEWILDCARD and any
    /// other type return false.
    /// </summary>
    public static bool IsWeaponUtilOrHelmet(EquipableType _type) {
        bool aux = false;

        switch (_type) {
            case EquipableType.DUAL:
            case EquipableType.SPEAR:
            case EquipableType.ONEHAND:
            case EquipableType.TWOHANDS:
                aux = true;
                break;
            case EquipableType.UTIL1:
            case EquipableType.UTIL2:
                aux = true;
                break;
            case EquipableType.HELMET: aux = true; break;

            case EquipableType.SHIELD:
                aux = true;
                break;
        }

        return aux;
    }

    [System.Serializable]
    public partial class SkinTypeMaterialForUtils {
        public Skin skin;

        public GameObject[] prefabsToChange;
    }

    /// <summary>
    /// Lists are registered in a fixed order: helmets, weapons, utilities 1, utilities 2, scrap,
    /// special weapons, then the forge wildcard. Duplicate keys are skipped, so when two prefabs
    /// share an infoPrefabPath the one from the earlier list here is the one returned by lookups.
    /// </summary>
    private void Awake()
    {
        for (int i = 0; i < helmetsList.Length; i++)
        {
            AddToDirectAccestItemList(helmetsList[i].infoPrefabPath, helmetsList[i]);
        }

        for (int i = 0; i < weaponsList.Length; i++)
        {
            AddToDirectAccestItemList(weaponsList[i].infoPrefabPath, weaponsList[i]);
        }
        for (int i = 0; i < utils1List.Length; i++)
        {
            AddToDirectAccestItemList(utils1List[i].infoPrefabPath, utils1List[i]);
        }
        for (int i = 0; i < utils2List.Length; i++)
        {
            AddToDirectAccestItemList(utils2List[i].infoPrefabPath, utils2List[i]);
        }
        for (int i = 0; i < scrapList.Length; i++)
        {
            AddToDirectAccestItemList(scrapList[i].infoPrefabPath, scrapList[i]);
        }
        for (int i = 0; i < specialWeapons.Length; i++)
        {
            AddToDirectAccestItemList(specialWeapons[i].infoPrefabPath, specialWeapons[i]);
        }
        // Registered last, so any earlier prefab with the same path takes precedence over the
        // wildcard.
        AddToDirectAccestItemList(forgeWildCardItem.infoPrefabPath, forgeWildCardItem);

        // Set after registration, so anything reaching the manager through Instance finds the
        // dictionary already filled.
        Instance = this;
    }

    /// <summary>
    /// Keeps the first item stored for a key and ignores later ones, so Add is never called with a
    /// key that is already present.
    /// </summary>
    private void AddToDirectAccestItemList(string key, EquipableItemPrefab item)
    {
        if (!directAccesItemList.ContainsKey(key))
        {
            directAccesItemList.Add(key, item);
        }
    }
    /// <summary>
    /// Predicates over definitions that wrap the type checks above, usable with List.FindAll-style
    /// filters.
    /// </summary>
    private static System.Predicate<EquipableItemDefinition> FILTER_WEAPON = (x) => IsWeapon(x.type);
    private static System.Predicate<EquipableItemDefinition> FILTER_UTILS = (x) => IsUtilOrHelmet(x.type);
    /// <summary>
    /// statsFolder and damageConditionsFolder are Resources.Load roots; the three model folders
    /// prefix the model paths built in ProcessEquipableItemCSV.
    /// </summary>
    protected static string statsFolder = "Stat Modifiers",  damageConditionsFolder = "Damage Conditions", weaponModelsFolder = "Weapons",
        utilsModelsFolder = "Utils", helmetsModelsFolder = "Helmets";
    /// <summary>
    /// Static, so every instance of the manager shares this one list.
    /// </summary>
    public static List<GenericItemData> volatileItems = new List<GenericItemData>();

    /// <summary>
    /// Does nothing when csvs is null or empty; otherwise parses each table in turn. The helmet
    /// argument lists produced by the parser are not used here.
    /// </summary>
    public override void LoadCSVs()
    {
        if (csvs != null && csvs.Count > 0)
        {
            foreach (CSVDictionary dictionary in csvs)
            {
                ProcessEquipableItemCSV(dictionary, out List<string[]> models);
            }
        }
    }
    /// <summary>
    /// Returns one definition per row, in row order. _args stays null unless a helmet row appears;
    /// it then receives one string[] per helmet row, so its indices follow helmet rows only and do
    /// not line up with the returned list.
    /// </summary>
    public static List<EquipableItemDefinition> ProcessEquipableItemCSV(CSVDictionary _dictionary, out List<string[]> _args) {
        List<EquipableItemDefinition> _itemsDefinitions = new List<EquipableItemDefinition>();
        _args = null;

        for (int i = 0; i < _dictionary.valuesLength; ++i)
        {
            EquipableItemDefinition actualItem = new EquipableItemDefinition();
            actualItem.itemName = _dictionary.GetString("NAME", i);
            // ToUpper lets "onehand" parse as ONEHAND. An unknown or empty name makes Enum.Parse
            // throw, which abandons the whole call and returns no partial list.
            actualItem.type = (EquipableType)System.Enum.Parse(typeof(EquipableType), _dictionary.GetString("TYPE", i).ToUpper());
            actualItem.subType = (EquipableSubType)System.Enum.Parse(typeof(EquipableSubType), _dictionary.GetString("SUBTYPE", i).ToUpper());
            actualItem.skin = (Skin)System.Enum.Parse(typeof(Skin), _dictionary.GetString("Skin", i).ToUpper());

            // Shields go to the left hand and every other weapon type to the right hand. SCRAP and
            // FORGEWILDCARD match no case and keep the default slotType.
            switch (actualItem.type)
            {
                case EquipableType.DUAL:
                    actualItem.slotType = SlotType.RightWeapon;
                    break;
                case EquipableType.SPEAR:
                    actualItem.slotType = SlotType.RightWeapon;
                    break;
                case EquipableType.ONEHAND:
                    actualItem.slotType = SlotType.RightWeapon;
                    break;
                case EquipableType.TWOHANDS:
                    actualItem.slotType = SlotType.RightWeapon;
                    break;
                case EquipableType.SHIELD:
                    actualItem.slotType = SlotType.LeftWeapon;
                    break;
                case EquipableType.HELMET:
                    actualItem.slotType = SlotType.Head;
                    break;
                case EquipableType.UTIL1:
                    actualItem.slotType = SlotType.Utility1;
                    break;
                case EquipableType.UTIL2:
                    actualItem.slotType = SlotType.Utility2;
                    break;
            }

            // A fresh ObjectPath per row, so definitions never share a model path object.
            actualItem.model = new GenericItemDefinition.ObjectPath();

            if (IsWeapon(actualItem.type))
            {
                actualItem.is2D = false;
                var anArgument = _dictionary.GetString("Model", i);
                // Paths containing "Season Events" are taken verbatim. Other paths go under the
                // weapons folder, so "Axe01" becomes "Weapons/Axe01".
                var isEventItem = anArgument.Contains("Season Events");
                if (!isEventItem)
                {
                    actualItem.model.path = weaponModelsFolder + "/" + anArgument;
                }
                else
                {
                    actualItem.model.path = anArgument;
                }

                // The fighter class is fixed by weapon type. ONEHAND and SHIELD both map to
                // SWORD_SHIELD, the class that GetAverageItemRarityOfBestPlayerFighters checks
                // when counting left-hand slots.
                switch (actualItem.type)
                {
                    case EquipableType.DUAL:
                        actualItem.canBeUsedBy = FighterTypes.DUAL_WEAPON;
                        break;
                    case EquipableType.ONEHAND:
                        actualItem.canBeUsedBy = FighterTypes.SWORD_SHIELD;
                        break;
                    case EquipableType.SHIELD:
                        actualItem.canBeUsedBy = FighterTypes.SWORD_SHIELD;
                        break;
                    case EquipableType.SPEAR:
                        actualItem.canBeUsedBy = FighterTypes.SPEAR;
                        break;
                    case EquipableType.TWOHANDS:
                        actualItem.canBeUsedBy = FighterTypes.TWO_HANDED;
                        break;
                }
            }
            else if (IsUtilOrHelmet(actualItem.type))
            {
                // Utilities and helmets read their class from the CLASS column, which must match a
                // FighterTypes name after upper-casing or Enum.Parse throws.
                actualItem.canBeUsedBy = (FighterTypes)System.Enum.Parse(typeof(FighterTypes), _dictionary.GetString("CLASS", i).ToUpper());

                if (actualItem.type == EquipableType.HELMET)
                {
                    // Parses the same Skin cell already read for every row, so the value does not
                    // change.
                    actualItem.skin = (Skin)System.Enum.Parse(typeof(Skin), _dictionary.GetString("Skin", i).ToUpper());
                    actualItem.is2D = false;

                    if (_args == null)
                        _args = new List<string[]>();

                    // Models and Fighters are '#'-separated lists read pairwise by index. Fighters
                    // needs at least as many entries as Models, or fighters[j] throws
                    // IndexOutOfRangeException.
                    string[] models = _dictionary.GetString("Models", i).Split('#');
                    string[] fighters = _dictionary.GetString("Fighters", i).Split('#');
                    string[] args = new string[models.Length];
                    // Only the first model decides whether every entry of this row is treated as
                    // an event path.
                    var isEventItem = models[0].Contains("Season Events");
                    
                    if (!isEventItem)
                    {
                        // The class name becomes a folder: with CLASS "SPEAR" and models[0] "H1",
                        // the path is "Helmets/SPEAR/H1".
                        actualItem.model.path = helmetsModelsFolder + "/" + actualItem.canBeUsedBy + "/" + models[0];
                    }
                    else
                    {
                        actualItem.model.path = models[0];
                    }
                    
                    for (int j = 0; j < models.Length; j++)
                    {
                        if (!isEventItem)
                        {
                            // Each argument pairs a fighter with a full path: fighters[j] "A",
                            // class SPEAR and models[j] "H2" give "A#Helmets/SPEAR/H2"; event rows
                            // give "A#" plus the model verbatim.
                            args[j] = string.Format("{0}#{1}/{2}/{3}", fighters[j], helmetsModelsFolder, actualItem.canBeUsedBy, models[j]);
                        }
                        else
                        {
                            args[j] = string.Format("{0}#{1}", fighters[j], models[j]);
                        }

                    }
                    _args.Add(args);
                }
                else
                {
                    var anArgument = _dictionary.GetString("Model", i);
                    var isEventItem = anArgument.Contains("Season Events");
                    
                    if (!isEventItem)
                    {
                        // Utilities are foldered by type name, so a UTIL2 row with model "Rope"
                        // gets "Utils/UTIL2/Rope".
                        actualItem.model.path = utilsModelsFolder + "/" + actualItem.type + "/" + anArgument;
                    }
                    else
                    {
                        actualItem.model.path = anArgument;
                    }
                }
            }
            else if (actualItem.type == EquipableType.SCRAP)
            {
                actualItem.is2D = false;
                actualItem.model.path = _dictionary.GetString("Model", i);
                actualItem.skin = (Skin)System.Enum.Parse(typeof(Skin), _dictionary.GetString("Skin", i).ToUpper());
                actualItem.canBeUsedBy = FighterTypes.ALL;
            }
            
            actualItem.metalevel = _dictionary.GetInt("Metalvl", i);
            actualItem.lootMetalevel = _dictionary.GetInt("LootMetalevel", i);
            // RankNeeded and Rarity are 1-based in the sheet and stored 0-based, so a Rarity cell
            // of 3 becomes enum value 2. GetAverageItemRarityOfBestPlayerFighters adds the 1 back
            // before averaging.
            actualItem.minimumRankForEquip = _dictionary.GetInt("RankNeeded", i) - 1;
            actualItem.rarity = (Rarity)(_dictionary.GetInt("Rarity", i) - 1);
            actualItem.sellPrice = _dictionary.GetInt("Sell Price", i);
            actualItem.maxForgeLevel = _dictionary.GetInt("Max Forge Level", i);
            actualItem.itemKey = _dictionary.GetString("LocalizationKey", i);
            actualItem.itemDescriptionKey = _dictionary.GetString("DescriptionKey", i);

            // Every row gets the same six modifiers in a fixed order (damage, armor, attack,
            // defense, critical chance, critical damage), even when a column is zero. Only the two
            // critical multipliers pass false as the third constructor argument. Each asset is
            // loaded by name from Resources for each row.
            actualItem.stats = new System.Collections.Generic.List<FighterStatModifierSO.SerializableFighterStatModifier>();
            FighterStatModifierSO modifierScriptable = Resources.Load<FighterStatModifierSO>(statsFolder + "/" + "DamageModifier");
            actualItem.stats.Add(new FighterStatModifierSO.SerializableFighterStatModifier(modifierScriptable, _dictionary.GetFloat("DAMAGE", i)));
            modifierScriptable = Resources.Load<FighterStatModifierSO>(statsFolder + "/" + "ArmorModifier");
            actualItem.stats.Add(new FighterStatModifierSO.SerializableFighterStatModifier(modifierScriptable, _dictionary.GetFloat("ARMOR", i)));
            modifierScriptable = Resources.Load<FighterStatModifierSO>(statsFolder + "/" + "AttackModifier");
            actualItem.stats.Add(new FighterStatModifierSO.SerializableFighterStatModifier(modifierScriptable, _dictionary.GetFloat("ATTACK", i)));
            modifierScriptable = Resources.Load<FighterStatModifierSO>(statsFolder + "/" + "DefenseModifier");
            actualItem.stats.Add(new FighterStatModifierSO.SerializableFighterStatModifier(modifierScriptable, _dictionary.GetFloat("DEFENSE", i)));
            modifierScriptable = Resources.Load<FighterStatModifierSO>(statsFolder + "/" + "CriticalChanceModifier");
            actualItem.stats.Add(new FighterStatModifierSO.SerializableFighterStatModifier(modifierScriptable, _dictionary.GetFloat("CRITICAL CHANCE MULTIPLIER", i), false));
            modifierScriptable = Resources.Load<FighterStatModifierSO>(statsFolder + "/" + "CriticalDamageModifier");
            actualItem.stats.Add(new FighterStatModifierSO.SerializableFighterStatModifier(modifierScriptable, _dictionary.GetFloat("CRITICAL DAMAGE MULTIPLIER", i), false));

            // Conditions are appended in a fixed order: bleed, stun, add health, poison, cripple,
            // blindness, armor break. Each is added only when its column is above zero, and that
            // value becomes the condition's time, so a zero or negative cell leaves the condition
            // out.
            actualItem.damageModifiers = new System.Collections.Generic.List<DamageCondition.DamageConditionSerializable>();
            DamageCondition condition = null;
            DamageCondition.DamageConditionSerializable serializableCondition = null;
            float timer = _dictionary.GetFloat("BLEED", i);
            if (timer > 0)
            {
                condition = Resources.Load<DamageCondition>(damageConditionsFolder + "/" + "BleedDamageCondition");
                serializableCondition = new DamageCondition.DamageConditionSerializable(condition);
                serializableCondition.time = timer;
                actualItem.damageModifiers.Add(serializableCondition);
            }
            timer = _dictionary.GetFloat("STUN", i);
            if (timer > 0)
            {
                condition = Resources.Load<DamageCondition>(damageConditionsFolder + "/" + "StunDamageCondition");
                serializableCondition = new DamageCondition.DamageConditionSerializable(condition);
                serializableCondition.time = timer;
                actualItem.damageModifiers.Add(serializableCondition);
            }
            timer = _dictionary.GetFloat("ADD HEALTH", i);
            if (timer > 0)
            {
                condition = Resources.Load<DamageCondition>(damageConditionsFolder + "/" + "AddHealthCondition");
                serializableCondition = new DamageCondition.DamageConditionSerializable(condition);
                serializableCondition.time = timer;
                actualItem.damageModifiers.Add(serializableCondition);
            }
            timer = _dictionary.GetFloat("POISON", i);
            if (timer > 0)
            {
                condition = Resources.Load<DamageCondition>(damageConditionsFolder + "/" + "PoisonDamageCondition");
                serializableCondition = new DamageCondition.DamageConditionSerializable(condition);
                serializableCondition.time = timer;
                actualItem.damageModifiers.Add(serializableCondition);
            }
            timer = _dictionary.GetFloat("CRIPPLE", i);
            if (timer > 0)
            {
                condition = Resources.Load<DamageCondition>(damageConditionsFolder + "/" + "CrippleDamageCondition");
                serializableCondition = new DamageCondition.DamageConditionSerializable(condition);
                serializableCondition.time = timer;
                actualItem.damageModifiers.Add(serializableCondition);
            }
            timer = _dictionary.GetFloat("BLINDNESS", i);
            if (timer > 0)
            {
                condition = Resources.Load<DamageCondition>(damageConditionsFolder + "/" + "BlindnessDamageCondition");
                serializableCondition = new DamageCondition.DamageConditionSerializable(condition);
                serializableCondition.time = timer;
                actualItem.damageModifiers.Add(serializableCondition);
            }
            timer = _dictionary.GetFloat("ARMOR BREAK", i);
            if (timer > 0)
            {
                condition = Resources.Load<DamageCondition>(damageConditionsFolder + "/" + "ArmorBreakCondition");
                serializableCondition = new DamageCondition.DamageConditionSerializable(condition);
                serializableCondition.time = timer;
                actualItem.damageModifiers.Add(serializableCondition);
            }
            _itemsDefinitions.Add(actualItem);
        }
        return _itemsDefinitions;
    }

    /// <summary>
    /// A null object returns null before the base attach runs. Otherwise the base creates the item
    /// and the definition's skin picks a material. For weapons, scrap and wildcards only GOLD,
    /// RUST, WOOD and DAMASCUS change anything. For helmets only CHEAP, BRONZE, SILVER and GOLD do.
    /// For utilities every skinMaterialsForUtils entry with a matching skin is applied.
    /// </summary>
    public override EquipableItem AttachItem(GameObject _obj, EquipableItemData _itemData) {
        
        if (_obj == null)
        {
            return null;
        }

        EquipableItem equipableItem = base.AttachItem(_obj, _itemData);
        Skin currentSkin = equipableItem.itemPrefab.equipmentInfo.skin;
        EquipableItemDefinition equipmentInfo = equipableItem.itemPrefab.equipmentInfo;
        SlotType slotType = equipmentInfo.slotType;
        bool isWeapon = IsWeapon(equipmentInfo.type);
        // FORGEWILDCARD is grouped with scrap here so it can take weapon skins, although IsWeapon
        // is false for it.
        bool isScrap = equipmentInfo.type == EquipableType.SCRAP || equipmentInfo.type == EquipableType.FORGEWILDCARD;
        bool isUtilOrHelmet = IsUtilOrHelmet(equipmentInfo.type);
        
        if (isWeapon || isScrap)
        {
            // Skins without a case below, such as SILVER on a weapon, fall through the switch and
            // leave the item unchanged.
            if (currentSkin != Skin.NORMAL && currentSkin != Skin.NONE)
            {
                // Weapons, shields and scraps changes to a specific skin
                
                switch (currentSkin)
                {
                    case Skin.GOLD:
                        ChangeMaterialToWeapons(equipableItem, goldMaterial);
                        break;
                    
                    case Skin.RUST:
                        ChangeMaterialToWeapons(equipableItem, rustMaterial);
                        break;
                    
                    case Skin.WOOD:
                        ChangeMaterialToWeapons(equipableItem, woodMaterial);
                        break;
                    
                    case Skin.DAMASCUS:
                        ChangeMaterialToWeapons(equipableItem, damascusMaterial);                            
                        break;
                }
            }
        }
        else if (isUtilOrHelmet && currentSkin != Skin.NORMAL && currentSkin != Skin.NONE)
        {
            // The Head slot identifies helmets; any other utility-or-helmet item is a utility.
            if (slotType == SlotType.Head)
            {
                // Helmets change to a specific skin
                
                switch (currentSkin)
                {
                    case Skin.CHEAP:
                        ChangeMaterialToHelmets(equipableItem, cheapHelmetMaterial);
                        break;
                    
                    case Skin.BRONZE:
                        ChangeMaterialToHelmets(equipableItem, helmetBronzeMaterial);
                        break;
                    
                    case Skin.SILVER:
                        ChangeMaterialToHelmets(equipableItem, helmetSilverMaterial);
                        break;
                    
                    case Skin.GOLD:
                        ChangeMaterialToHelmets(equipableItem, helmetGoldMaterial);
                        break;
                }
            }
            else
            {
                // Utilities are reskinned only when the item root carries a
                // UtilsVisualConfiguration; without one the skin is ignored.
                UtilsVisualConfiguration utilsVisual = equipableItem.GetComponent<UtilsVisualConfiguration>();
                if (utilsVisual != null)
                {
                    // No break after a match, so duplicate entries for one skin are each passed to
                    // ConfigureSkin in array order.
                    for (int i = 0; i < skinMaterialsForUtils.Length; i++)
                    {
                        if (skinMaterialsForUtils[i].skin == currentSkin)
                        {
                            utilsVisual.ConfigureSkin(skinMaterialsForUtils[i]);
                        }
                    }
                }
            }
        }
        
        return equipableItem;
    }

    /// <summary>
    /// Wraps the base loader in a SmartCoroutine, passing _start to its constructor and forwarding
    /// _model to the base call.
    /// </summary>
    public SmartCoroutine CreateItemAsync(EquipableItemData _item, System.Action<EquipableItem> _callback, bool _start = true, string _model = "") {
        SmartCoroutine async = new SmartCoroutine(base.CreateItemAsync(_item, _callback, _model), _start);
        return async;
    }

    /// <summary>
    /// Reading Renderer.material gives this renderer its own material instance, so the shared asset
    /// is not edited. The skin material's properties are copied over it, and then the item's own
    /// _MainTex, _MOSE and _BumpMap are restored from a temporary copy. The skin therefore changes
    /// shader values but keeps the item's textures. Only a Renderer on the item's root object is
    /// affected.
    /// </summary>
    void ChangeMaterialToWeapons(EquipableItem _item, Material _materialToChangeTo) {
        Renderer itemRenderer = _item.GetComponent<Renderer>();
        if (itemRenderer != null)
        {
            // The copy must be taken before CopyPropertiesFromMaterial overwrites the textures; it
            // is destroyed afterwards so it does not outlive this call.
            Material previousInstance = new Material(itemRenderer.material);
            Material newInstance = itemRenderer.material;
            newInstance.CopyPropertiesFromMaterial(_materialToChangeTo);
            newInstance.SetTexture("_MainTex", previousInstance.GetTexture("_MainTex"));
            newInstance.SetTexture("_MOSE", previousInstance.GetTexture("_MOSE"));
            newInstance.SetTexture("_BumpMap", previousInstance.GetTexture("_BumpMap"));
            Destroy(previousInstance);
        }
    }
    
    /// <summary>
    /// Same swap as for weapons, but preserves the helmet shader's texture slots _MainTex, _MES and
    /// _NormalTex.
    /// </summary>
    void ChangeMaterialToHelmets(EquipableItem _item, Material _materialToChangeTo) {
        Renderer itemRenderer = _item.GetComponent<Renderer>();
        if (itemRenderer != null)
        {
            Material previousInstance = new Material(itemRenderer.material);
            Material newInstance = itemRenderer.material;
            newInstance.CopyPropertiesFromMaterial(_materialToChangeTo);
            newInstance.SetTexture("_MainTex", previousInstance.GetTexture("_MainTex"));
            newInstance.SetTexture("_MES", previousInstance.GetTexture("_MES"));
            newInstance.SetTexture("_NormalTex", previousInstance.GetTexture("_NormalTex"));
            Destroy(previousInstance);
        }
    }

    /// <summary>
    /// NONE reads index 0, and any other rarity reads its enum value, clamped to the last entry.
    /// With three colours, enum value 7 reads index 2. The array needs at least one entry.
    /// </summary>
    public Color GetColorForRarity(Rarity _rarity) {
        Color _color = Color.white;
        int index = (_rarity != Rarity.NONE) ? (int)_rarity : 0;
        if (index >= colorsByRarity.Length) {
            index = colorsByRarity.Length - 1;
        }
        _color = colorsByRarity[index];
        return _color;
    }

    /// <summary>
    /// Same index rule as GetColorForRarity, applied to soundsByRarity.
    /// </summary>
    public AudioClip GetSoundForRarity(Rarity _rarity) {

        AudioClip _sound = null;
        int index = (_rarity != Rarity.NONE) ? (int)_rarity : 0;
        if (index >= soundsByRarity.Length) {
            index = soundsByRarity.Length - 1;
        }
        _sound = soundsByRarity[index];
        
       
        return _sound;
    }

    /// <summary>
    /// The path dictionary filled in Awake is checked first; a miss falls back to the base lookup.
    /// </summary>
    public override EquipableItemPrefab GetItemPrefabObjectData(string _itemPath)
    {
        EquipableItemPrefab equipableItemPrefabToReturn = null;

        if (!directAccesItemList.TryGetValue(_itemPath, out equipableItemPrefabToReturn))
        {
            equipableItemPrefabToReturn = base.GetItemPrefabObjectData(_itemPath);
        }

        return equipableItemPrefabToReturn;
    }

    /// <summary>
    /// FighterTypes.ALL and SlotType.Generic act as wildcards. GetWeapons(FighterTypes.ALL,
    /// SlotType.LeftWeapon) returns only prefabs whose definition is in the left-hand slot, such as
    /// shields.
    /// </summary>
    public List<EquipableItemPrefab> GetWeapons(FighterTypes _fighterType = FighterTypes.ALL,  SlotType _slotType = SlotType.Generic)
    {
        List<EquipableItemPrefab> returnWeaponList = new List<EquipableItemPrefab>();

        foreach (EquipableItemPrefab _weaponItemPrefab in weaponsList)
        {
            bool canBeUsedByFighterType = (_fighterType == FighterTypes.ALL || _weaponItemPrefab.equipmentInfo.canBeUsedBy == _fighterType);
            bool canBeUsedBySlotType = (_slotType == SlotType.Generic || _weaponItemPrefab.equipmentInfo.slotType == _slotType);


            if (canBeUsedByFighterType && canBeUsedBySlotType)
            {
                returnWeaponList.Add(_weaponItemPrefab);
            }
        }

        return returnWeaponList;
    }
    /// <summary>
    /// _slotType must be Utility1 or Utility2, because any other value leaves listToUse null and
    /// the foreach throws. The slot check inside the loop then compares each definition against the
    /// chosen slot.
    /// </summary>
    public List<EquipableItemPrefab> GetUtils(FighterTypes _fighterType = FighterTypes.ALL, SlotType _slotType = SlotType.Generic)
    {
        EquipableItemPrefab[] listToUse = null;

        if (_slotType == SlotType.Utility1)
        {
            listToUse = utils1List;
        }
        else if (_slotType == SlotType.Utility2)
        {
            listToUse = utils2List;
        }

        List<EquipableItemPrefab> returnWeaponList = new List<EquipableItemPrefab>();

        foreach (EquipableItemPrefab _weaponItemPrefab in listToUse)
        {
            bool canBeUsedByFighterType = (_fighterType == FighterTypes.ALL || _weaponItemPrefab.equipmentInfo.canBeUsedBy == _fighterType);
            bool canBeUsedBySlotType = (_slotType == SlotType.Generic || _weaponItemPrefab.equipmentInfo.slotType == _slotType);


            if (canBeUsedByFighterType && canBeUsedBySlotType)
            {
                returnWeaponList.Add(_weaponItemPrefab);
            }
        }

        return returnWeaponList;
    }

    /// <summary>
    /// Helmets are filtered by fighter class only; ALL returns every entry of helmetsList.
    /// </summary>
    public List<EquipableItemPrefab> GetHelmets(FighterTypes _fighterType = FighterTypes.ALL)
    {
        List<EquipableItemPrefab> returnWeaponList = new List<EquipableItemPrefab>();

        for (int i = 0; i < helmetsList.Length; i++)
        {
            EquipableItemPrefab _weaponItemPrefab = helmetsList[i];
            bool canBeUsedByFighterType = (_fighterType == FighterTypes.ALL || _weaponItemPrefab.equipmentInfo.canBeUsedBy == _fighterType);
            
            if (canBeUsedByFighterType)
            {
                returnWeaponList.Add(_weaponItemPrefab);
            }
        }

        return returnWeaponList;
    }

    /// <summary>
    /// Concatenates weapons, both utility lists and helmets in that order. Scrap, special weapons
    /// and the forge wildcard are not included.
    /// </summary>
    public List<EquipableItemPrefab> GetAllWeaponsAndItems() {
        List<EquipableItemPrefab> allWeapons = new List<EquipableItemPrefab>();

        for (int i = 0; i < weaponsList.Length; i++)
        {
            EquipableItemPrefab currentWeapon = weaponsList[i];
            allWeapons.Add(currentWeapon);
        }
        for (int i = 0; i < utils1List.Length; i++)
        {
            EquipableItemPrefab currentUtil = utils1List[i];
            allWeapons.Add(currentUtil);
        }
        for (int i = 0; i < utils2List.Length; i++)
        {
            EquipableItemPrefab currentUtil = utils2List[i];
            allWeapons.Add(currentUtil);
        }
        for (int i = 0; i < helmetsList.Length; i++)
        {
            EquipableItemPrefab currentHelmet = helmetsList[i];
            allWeapons.Add(currentHelmet);
        }

        return allWeapons; 
    }

    public ForgeWeaponSO GetWeaponScriptable()
    {
        return forgeWeaponDataScriptable;
    }

    /// <summary>
    /// Returns five rarities indexed right hand, left hand, utility 1, utility 2 and head, taken
    /// from the best fighters. With no fighters, all five are NONE.
    /// </summary>
    public Rarity[] GetAverageItemRarityOfBestPlayerFighters() {
        Rarity[] _rarities = new Rarity[5];
        List<FighterData> _fighters = GameFSM.gameData.GetBest3Fighters();
        if (_fighters.Count == 0) {
            return new Rarity[5] { Rarity.NONE, Rarity.NONE, Rarity.NONE, Rarity.NONE, Rarity.NONE };
        }

        // Per slot, counts hold how many fighters have that slot available and sums hold the total
        // rarity on a 1-based scale.
        float[] counts = new float[5];
        float[] sums = new float[5];
        
        for (int i = 0; i < _fighters.Count; i++) {
            //RightHand
            EquipableItemData itemData = _fighters[i].GetItem(SlotType.RightWeapon);
            if (itemData != null) {
                EquipableItemPrefab item = Instance.GetItemPrefabObjectData(itemData.objPath);
                // An equipped item adds its rarity plus one, and a NONE rarity adds zero, so
                // rarity value 2 contributes 3.
                int add = 0;
                if (item.GetRarity() != Rarity.NONE) {
                    add = (int)item.GetRarity() + 1;
                }
                sums[0] += add;
            }
            // The right hand always counts; the left hand counts only for SWORD_SHIELD fighters,
            // and utilities and head count only when the matching unlock is held.
            counts[0]++;
            
            //LeftHand
            itemData = _fighters[i].GetItem(SlotType.LeftWeapon);
            if (itemData != null) {
                EquipableItemPrefab item = Instance.GetItemPrefabObjectData(itemData.objPath);
                int add = 0;
                if (item.GetRarity() != Rarity.NONE) {
                    add = (int)item.GetRarity() + 1;
                }
                sums[1] += add;
            }
            if (_fighters[i].type == FighterTypes.SWORD_SHIELD) {
                counts[1]++;
            }

            //Util1
            itemData = _fighters[i].GetItem(SlotType.Utility1);
            if (itemData != null) {
                EquipableItemPrefab item = Instance.GetItemPrefabObjectData(itemData.objPath);
                int add = 0;
                if (item.GetRarity() != Rarity.NONE) {
                    add = (int)item.GetRarity() + 1;
                }
                sums[2] += add;
            }
            if (_fighters[i].HasUnlock(UnlockTypes.UtilSlot, 0)) {
                counts[2]++;
            }

            //Util2
            itemData = _fighters[i].GetItem(SlotType.Utility2);
            if (itemData != null) {
                EquipableItemPrefab item = Instance.GetItemPrefabObjectData(itemData.objPath);
                int add = 0;
                if (item.GetRarity() != Rarity.NONE) {
                    add = (int)item.GetRarity() + 1;
                }
                sums[3] += add;
            }
            if (_fighters[i].HasUnlock(UnlockTypes.UtilSlot, 1)) {
                counts[3]++;
            }

            //Head
            itemData = _fighters[i].GetItem(SlotType.Head);
            if (itemData != null) {
                EquipableItemPrefab item = Instance.GetItemPrefabObjectData(itemData.objPath);
                int add = 0;
                if (item.GetRarity() != Rarity.NONE) {
                    add = (int)item.GetRarity() + 1;
                }

                sums[4] += add;
            }

            if (_fighters[i].HasUnlock(UnlockTypes.Helmet, 0)) {
                counts[4]++;
            }
        }

        // With exactly three fighters each sum is divided by its slot's count; otherwise it is
        // divided by 3. Two fighters with right-hand values 1 and 2 give 3 / 3 = 1, which maps to
        // R2. A slot with no count becomes -1, which AuxGetRarityFromAverage turns into NONE.
        for (int i = 0; i < sums.Length; i++) {
            if (counts[i] != 0) {

                //Calculate mean
                float _count = 1f;
                if (_fighters.Count == 3) {
                    _count = counts[i];
                }
                else
                    _count = 3f;

                sums[i] = sums[i] / _count;
            }
            else {
                sums[i] = -1f;
            }
        }
        Rarity rar1 = AuxGetRarityFromAverage(sums[0]);
        Rarity rar2 = AuxGetRarityFromAverage(sums[1]);
        Rarity rar3 = AuxGetRarityFromAverage(sums[2]);
        Rarity rar4 = AuxGetRarityFromAverage(sums[3]);
        Rarity rar5 = AuxGetRarityFromAverage(sums[4]);

        _rarities = new Rarity[5];

        _rarities[0] = rar1;
        _rarities[1] = rar2;
        _rarities[2] = rar3;
        _rarities[3] = rar4;
        _rarities[4] = rar5;

        return _rarities;
    }

    /// <summary>
    /// Maps the 1-based average to a rarity: [0, 1) gives R1, [1, 2.5) gives R2, [2.5, 3.5) gives
    /// R3, [3.5, 4.5) gives R4, and [4.5, 5] gives R5. Negative values such as the -1 marker, and
    /// anything above 5, give NONE. For example, 2.4 gives R2 and 2.5 gives R3.
    /// </summary>
    private Rarity AuxGetRarityFromAverage(float _averageRarity) {
        Rarity rarity = Rarity.NONE;
        if (_averageRarity >= 0f && _averageRarity < 0.5f) {
            rarity = Rarity.R1;
        }
        else if (_averageRarity >= 0.5f && _averageRarity < 1f) {
            rarity = Rarity.R1;
        }
        else if (_averageRarity >= 1f && _averageRarity < 1.5f) {
            rarity = Rarity.R2;
        }
        else if (_averageRarity >= 1.5f && _averageRarity < 2.5f) {
            rarity = Rarity.R2;
        }
        else if (_averageRarity >= 2.5f && _averageRarity < 3.5f) {
            rarity = Rarity.R3;
        }
        else if (_averageRarity >= 3.5f && _averageRarity < 4.5f) {
            rarity = Rarity.R4;
        }
        else if (_averageRarity >= 4.5f && _averageRarity <= 5) {
            rarity = Rarity.R5;
        }
        return rarity;
    }
}
