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
