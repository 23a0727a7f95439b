using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The developer tools' scenes, as the Unity editor plays them: the DeveloperScene (the developer menu, its windows and
// panels, the admin menus) and the UsersMaintenanceScene (the users maintenance menus), each beside the GameFSM object
// the Splash scene holds. A button calls what the scene file's listener names; art is blank.
public static partial class Scenes
{
    static partial void DeveloperTools(string _scene)
    {
        if (_scene == "DeveloperScene")
            DeveloperScene();
    }

    static void DeveloperScene()
    {
        GameObject root = new GameObject("DeveloperMenu");
        root.SetActive(false);
        root.AddComponent<Canvas>();
        DeveloperMenu menu = root.AddComponent<DeveloperMenu>();
        menu.fighterDeveloperInfosParent = Mark(menu, "fighters");
        menu.fighterDeveloperInfoPrefab = EngineLoop.CreatePrefab("FighterDeveloperInfo").AddComponent<FighterDeveloperInfo>();
        Art(menu.fighterDeveloperInfoPrefab);
        Pressed(menu, "toCity", menu.ToCity);
        FighterWindow(menu);
        HeroesPanel(menu);

        // A row for each of the city's resources and for each orb: its count, the amount to add, add and reset.
        foreach (ResourceTypes type in new[] { ResourceTypes.GOLD, ResourceTypes.WOOD, ResourceTypes.STONE, ResourceTypes.IRON, ResourceTypes.HARD_COIN })
        {
            DeveloperResourcesAddButtons row = Row<DeveloperResourcesAddButtons>(menu, "resource " + type);
            row.type = type;
            row.needWarehouse = type != ResourceTypes.HARD_COIN;
            Pressed(row, "add", row.AddResource);
            Pressed(row, "reset", row.ResetButton);
            if (row.needWarehouse)
                Pressed(row, "fill", row.FillMaxCapacity);
        }
        foreach (OrbManager.OrbColor color in new[] { OrbManager.OrbColor.BLUE, OrbManager.OrbColor.GREEN, OrbManager.OrbColor.ORANGE, OrbManager.OrbColor.PINK })
            foreach (OrbManager.OrbSize size in new[] { OrbManager.OrbSize.SMALL, OrbManager.OrbSize.MEDIUM, OrbManager.OrbSize.BIG })
            {
                DeveloperOrbsAddButtons row = Row<DeveloperOrbsAddButtons>(menu, "orb " + color + " " + size);
                row.color = color;
                row.size = size;
                Pressed(row, "add", row.AddResource);
                Pressed(row, "reset", row.ResetButton);
            }
        root.SetActive(true);

        Splash();
        // The fighters' rows read their stats bonus on the same example stats as the match factory.
        menu.fighterDeveloperInfoPrefab.exampleStats = (FighterStatsMonobehaviourWrapper)typeof(MatchsFactory)
            .GetField("exampleFighterStats", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(GameFSM.Instance.prefabs.matchsFactory);
    }

    /// <summary>
    /// The fighter window a fighter's row opens: its level, rank and rarity lists, its bars, its item slots (each opens
    /// the items window) and its five skill slots (each opens the skills window), art blank.
    /// </summary>
    static void FighterWindow(DeveloperMenu _menu)
    {
        FighterDeveloperWindow window = Child<FighterDeveloperWindow>(_menu);
        window.name = "fighterDeveloperWindow";
        Art(window);
        _menu.fighterDeveloperWindow = window;
        Options(window.rankDropdown, FighterManager.MAX_RANKS_PLAYER, "Rk.");
        Options(window.initialRankDropDown, FighterManager.MAX_RANKS_PLAYER, "Rk.");
        Options(window.levelDropdown, FighterManager.LEVELS_PER_RANK, "Lv.");
        window.rarityDropdown.AddOptions(new System.Collections.Generic.List<string> { "R1", "R2", "R3", "R4", "R5" });
        UnlockTypes[] slots = { UnlockTypes.ActiveSkill1, UnlockTypes.ActiveSkill2, UnlockTypes.PassiveSkill1, UnlockTypes.PassiveSkill2, UnlockTypes.PassiveSkill3 };
        SkillDevelopmentInfo[] skills = { window.activeSkill1, window.activeSkill2, window.passiveSkill1, window.passiveSkill2, window.passiveSkill3 };
        for (int i = 0; i < skills.Length; i++)
        {
            skills[i].unlockType = slots[i];
            Options(skills[i].levelDropdown, 5, "");
        }
        // The items and skills windows list rows made from their templates, under each template's parent.
        Art(window.itemsWindow.itemInfoTemplate);
        window.itemsWindow.itemInfoTemplate.item = window.itemsWindow.selectedItem = null;
        window.itemsWindow.gameObject.SetActive(false);
        Art(window.skillsWindow.skillRowTemplate);
        window.skillsWindow.gameObject.SetActive(false);
    }

    /// <summary>The heroes' panel: a card for each hero of the heroes' table, from its template; a card opens the fighter window.</summary>
    static void HeroesPanel(DeveloperMenu _menu)
    {
        DeveloperHeroesPanel panel = Child<DeveloperHeroesPanel>(_menu);
        panel.name = "heroesPanel";
        panel.template = Mark(panel, "template").gameObject.AddComponent<HeroesResidenceTemplate>();
        panel.template.developerMenu = _menu;
        panel.template.isDeveloperScene = true;
        Art(panel.template);
        panel.garbage = new System.Collections.Generic.List<GameObject>();
        panel.heroes = ScriptableObject.CreateInstance<HeroFightersUnlocks>();
        panel.heroes.heroes = new System.Collections.Generic.List<HeroFigtherSO>();
        _menu.heroesPanel = panel;
        Pressed(_menu, "heroes", panel.Initialize);
    }

    /// <summary>A list's options as the scene holds them: _count numbered options.</summary>
    static void Options(Dropdown _list, int _count, string _prefix)
    {
        for (int i = 0; i < _count; i++)
            _list.options.Add(new Dropdown.OptionData(_prefix + (_prefix.Length > 0 ? i + 1 : i)));
    }

    /// <summary>A panel row holding T, its art blank (a text and an input field made of the fields it names).</summary>
    static T Row<T>(Component _parent, string _name) where T : MonoBehaviour
    {
        GameObject row = new GameObject(_name);
        row.transform.SetParent(_parent.transform);
        T part = row.AddComponent<T>();
        Art(part);
        return part;
    }

    /// <summary>A button under _parent whose click calls _onClick, as the scene's listener names it.</summary>
    static Button Pressed(Component _parent, string _name, UnityAction _onClick)
    {
        GameObject button = new GameObject(_name, typeof(RectTransform));
        button.transform.SetParent(_parent.transform);
        button.AddComponent<Image>();
        Button pressed = button.AddComponent<Button>();
        pressed.onClick.AddListener(_onClick);
        return pressed;
    }
}
