using System.Linq;
using UnityEngine;

// The gladiators' windows of the City HUD prefab (hiring, presentation, the residence's list, a fighter's window and
// the buildings' windows), their entries and inner prefabs, art blank; and the city's tutorial that hires the first
// gladiator (see Scenes.cs).
public static partial class Scenes
{
    /// <summary>The gladiators' windows of the HUD prefab, as its asset holds them.</summary>
    static void GladiatorWindows(CityHud _hud)
    {
        // The hiring window: the statues it shows in turn (their icons blank) and a card for each class's unlock group.
        GladiatorsHiringWindow hiring = _hud.gladiatorHiringWindow;
        ArtDeep(hiring, 3);
        SetField(hiring, "statues", new System.Collections.Generic.List<StatueSO> { Resources.Load<StatueSO>("Statues/BronzeStatue") });
        SetField(hiring, "statueIcons", new System.Collections.Generic.List<Sprite> { null });
        FighterTypeUnlockSO unlocks = Resources.Load<FighterTypeUnlockSO>("Fighters/FighterTypeUnlocks");
        SetField(hiring, "fighterTypesUnlocks", unlocks);
        SetField(hiring, "gladiatorsType", unlocks.unlockGroups.Select(group => Card<GladiatorUnlockedUI>(hiring, group.unlockGroup.ToString())).ToList());

        // The presentation of a new gladiator: its steps (states) and their parts, five rarity stars, its skill slots.
        GladiatorPresentationWindow presentation = _hud.gladiatorPresentationWindow;
        presentation.gameObject.AddComponent<CanvasGroup>();
        ArtDeep(presentation, 4);
        States(presentation);
        presentation.stars = Enumerable.Range(0, 5).Select(i => Mark(Mark(presentation, "star" + i), "on").gameObject.AddComponent<UnityEngine.UI.Image>().transform.parent.gameObject).ToArray();
        presentation.firstPartState.starAppearSounds = presentation.stars.Select(star => AudioClip.Create(star.name, 0, 1, 44100, false)).ToArray();
        presentation.activeSkillsSlots = Enumerable.Range(0, 2).Select(i => Mark(presentation, "activeSkillSlot" + i).gameObject).ToArray();
        presentation.passiveSkillsSlots = Enumerable.Range(0, 3).Select(i => Mark(presentation, "passiveSkillSlot" + i).gameObject).ToArray();
        presentation.m_objectsToFrontCanvas = new Transform[0];
        Mark(presentation.statTemplate, "parent");
        foreach (Component faded in new Component[] { presentation.openStatueState.darkBackground, presentation.openStatueState.renderTextureImage,
                 presentation.firstPartState.renderTextureImage, presentation.fighterThumbnail, presentation.rightContent.transform })
            faded.gameObject.AddComponent<CanvasGroup>();
        presentation.firstPartState.originalTopBloodMaterial = presentation.firstPartState.originalBottomBloodMaterial = new Material((Shader)null);

        // The HUD's front canvas, where the presentation brings the windows it shows over itself (naming, skills).
        _hud.m_hudCanvasFront.gameObject.SetActive(true);

        // The windows are prefabs of their own, active: each hides itself as it wakes, until it is opened.
        foreach (GFFWindow window in new GFFWindow[] { hiring, presentation })
        {
            Rects(window.transform);
            window.transform.SetParent(EngineLoop.CreatePrefab(window.name).transform);
            window.gameObject.SetActive(true);
        }
    }

    /// <summary>A window's steps (its FSM states, serialized in the window): each made, and its parts given art under the window.</summary>
    static void States(Component _window)
    {
        foreach (System.Reflection.FieldInfo field in _window.GetType().GetFields().Where(field => typeof(FSM.FSMState).IsAssignableFrom(field.FieldType)))
        {
            if (field.GetValue(_window) == null)
                field.SetValue(_window, System.Activator.CreateInstance(field.FieldType));
            object state = field.GetValue(_window);
            // Its owner is the window, which it finds as it starts.
            foreach (System.Reflection.FieldInfo owner in state.GetType().GetFields().Where(owner => owner.FieldType.IsInstanceOfType(_window)))
                owner.SetValue(state, _window);
            StateArt(_window, state);
            foreach (System.Reflection.FieldInfo place in state.GetType().GetFields().Where(place => place.FieldType == typeof(Transform) && place.GetValue(state) as Transform == null))
                place.SetValue(state, Mark(_window, place.Name));
        }
    }

    /// <summary>A UI object's tree: each object a RectTransform, as a canvas's objects are.</summary>
    static void Rects(Transform _ui)
    {
        if (!(_ui is RectTransform))
            _ui.gameObject.AddComponent<RectTransform>();
        foreach (Transform child in _ui.GetComponentsInChildren<Transform>(true).Where(child => !(child is RectTransform)))
            child.gameObject.AddComponent<RectTransform>();
    }

    /// <summary>An entry of _window named _name, holding a T and its art.</summary>
    static T Card<T>(Component _window, string _name) where T : MonoBehaviour
    {
        T card = Mark(_window, _name).gameObject.AddComponent<T>();
        ArtDeep(card, 3);
        return card;
    }

    static readonly string[] ActiveSkills = { "Lunge", "Cleave", "Bash", "Sweep" };
    static readonly string[] PassiveSkills = { "Toughness", "Vigor", "Focus", "Grit", "Swiftness", "Resolve" };

    /// <summary>
    /// The Splash scene's gladiator tables: which classes a statue gives at which headquarters level (Resources
    /// Fighters/FighterTypeUnlocks), the loot tables a new gladiator's class, rarity, look and skills are drawn from,
    /// and the skills each class's look may learn.
    /// </summary>
    static void Gladiators(GameFSM _game)
    {
        FighterManager fighters = _game.prefabs.gladiatorManager;
        // Its serialized settings (Resources Fighters/FighterManager): a gladiator's price in hard coins by rarity.
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Fighters/FighterManager").text, fighters);
        fighters.fighterTypeUnlockTable = Resources.Load<FighterTypeUnlockSO>("Fighters/FighterTypeUnlocks");
        LootTable<StaticLootTable>("LootTables/InitialTable/FighterClassTable", fighters.fighterTypeUnlockTable.unlockGroups.Select(group => group.unlockGroup.ToString()).ToArray());
        LootTable<StaticLootTable>("LootTables/Rarity/GladiatorRarityLootTable", "1", "2", "3");
        LootTable<AutoStaticLootTable>("LootTables/AutoLootTableGladiators", "Gladiator");
        StaticLootTable active = LootTable<AutoStaticLootTable>("LootTables/AutoLootTableActiveSkills", ActiveSkills);
        StaticLootTable passive = LootTable<AutoStaticLootTable>("LootTables/AutoLootTablePassiveSkills", PassiveSkills);
        foreach (FighterManager.CharacterInfo look in fighters.gladiatorTypesArray.SelectMany(type => type.prefabsCollection))
        {
            look.availableActiveSkills = active.itemList.ToList();
            look.availablePassiveSkills = passive.itemList.ToList();
        }
        // Each class's default weapons, which a gladiator shows while its hands are empty (Resources Items/Default).
        foreach (FighterManager.GladiatorClass type in fighters.gladiatorTypesArray)
        {
            type.defaultRightWeapon = "Items/Default/" + (type.gladiatorType == FighterTypes.SWORD_SHIELD ? "Sword" : type.gladiatorType == FighterTypes.DUAL_WEAPON ? "Blades"
                : type.gladiatorType == FighterTypes.TWO_HANDED ? "Axe" : "Spear");
            type.defaultLeftWeapon = type.gladiatorType == FighterTypes.SWORD_SHIELD ? "Items/Default/Shield" : "";
        }
        GFFEquipableItemManager items = (GFFEquipableItemManager)_game.prefabs.itemManager;
        items.weaponsList = items.weaponsList ?? new EquipableItemPrefab[0];
        items.helmetsList = items.helmetsList ?? new EquipableItemPrefab[0];
        items.utils1List = items.utils1List ?? new EquipableItemPrefab[0];
        items.utils2List = items.utils2List ?? new EquipableItemPrefab[0];
        items.scrapList = items.scrapList ?? new EquipableItemPrefab[0];
        items.specialWeapons = items.specialWeapons ?? new EquipableItemPrefab[0];
        // The pair of skills the first level up offers while a tutorial runs.
        SetField(fighters, "firstTwoSkills", ActiveSkills.Take(2).Select(skill => fighters.LoadSkill(skill)).ToArray());
    }

    /// <summary>A loot table prefab at _path (Resources), one equally likely entry a child, by id.</summary>
    static T LootTable<T>(string _path, params string[] _ids) where T : StaticLootTable
    {
        T table = EngineLoop.CreatePrefab(_path.Substring(_path.LastIndexOf('/') + 1)).AddComponent<T>();
        foreach (string id in _ids)
        {
            StaticLootItem item = Mark(table, id).gameObject.AddComponent<StaticLootItem>();
            item.ID = item.lootInfoPath = id;
            item.baseChance = 1f;
            table.itemList.Add(item);
        }
        Resources.Add(_path, table.gameObject);
        return table;
    }

    /// <summary>
    /// The City scene's gladiator parts: the fighters' example stats the city's gladiators are made with, and the
    /// city tutorial's stage after the residence is built (a statue bought and opened, the first gladiator hired).
    /// </summary>
    static void GladiatorsCity(CityManager _city, StartingTutorial _starting)
    {
        _city.exampleFighterStats = (FighterStatsMonobehaviourWrapper)typeof(MatchsFactory).GetField("exampleFighterStats",
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(GameFSM.Instance.prefabs.matchsFactory);
        StatueTutorial statue = ScriptableObject.CreateInstance<StatueTutorial>();
        statue.buildingsToWatch = new[] { _starting.buildingToBuild };
        statue.statueToOpen = Resources.Load<StatueSO>("Statues/BronzeStatue");
        statue.dialogs = System.Array.ConvertAll(new[] { "STATUE_TUTORIAL_RESIDENCE", "STATUE_TUTORIAL_BUY" },
            key => new TutorialConsumableStage.DialogBundle { key = key });
        Object.FindObjectOfType<Tutorial>().stages.Add(statue);
    }
}
