using UnityEngine;
using UnityEngine.UI;

// The sculptor's windows of the City HUD prefab, art blank: the sculptor's window (a row an orb colour, a card a statue
// with its cost, the orbs held), the deploy window (a statue's build waited out, then placed), a placed statue's window
// and the claim window; with the orbs' colours they tint (Orbs/OrbsDefinition). And the city's lessons of the sculptor.
public static partial class Scenes
{
    static void SculptorWindows(CityHud _hud)
    {
        // The sculptor's window: the row it copies for each colour holds the card it copies for each size.
        GFFSculptorWindow sculptor = _hud.sculptorWindow;
        ArtDeep(sculptor, 4);
        sculptor.orbsDefinition = Resources.Load<OrbsDefinition>("Orbs/OrbsDefinition");
        sculptor.rowTemplate.statueTemplate.transform.SetParent(Mark(sculptor.rowTemplate, "statues"));
        sculptor.orbPairTemplate.transform.SetParent(Mark(sculptor, "orbs"));

        // The deploy window: the names of the buildings a statue helps, copied from their template in their group.
        GFFSculptorDeployWindow deploy = _hud.sculptorDeployWindow;
        ArtDeep(deploy, 3);
        deploy.m_buildingNameTexts = new System.Collections.Generic.List<Text>();
        Group(deploy.m_specialPropertyDescription);

        // A placed statue's window is a building's (CityWindows), with the buildings its bonus reaches in their group.
        GFFSculptorStatueSelectedWindow statue = _hud.sculptorStatueSelectedWindow;
        statue.compatibleBuildingNameTemplate.transform.SetParent(statue.compatibleBuildingsParent);

        ArtDeep(_hud.claimStatueWindow, 3);
        foreach (GFFWindow window in new GFFWindow[] { sculptor, deploy, _hud.claimStatueWindow })
        {
            Widgets(window);
            Rects(window.transform);
            window.transform.SetParent(EngineLoop.CreatePrefab(window.name).transform);
            window.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The city's lessons of the sculptor: its first (once a sculptor stands), a god's statue's (once one of its colour
    /// stands; the lesson is kept done by its kind, so the first statue's colour shows it) and the one that has a statue
    /// removed where a colour holds more than the sculptor allows.
    /// </summary>
    static void SculptorLessons()
    {
        Tutorial tutorial = Object.FindObjectOfType<Tutorial>();
        SculptorTutorial first = ScriptableObject.CreateInstance<SculptorTutorial>();
        first.dialogs = Dialogs("SCULPTOR_TUTORIAL");
        tutorial.stages.Add(first);
        foreach (OrbManager.OrbColor color in new[] { OrbManager.OrbColor.BLUE, OrbManager.OrbColor.GREEN, OrbManager.OrbColor.ORANGE, OrbManager.OrbColor.PINK })
        {
            SculptorStatueTutorial statue = ScriptableObject.CreateInstance<SculptorStatueTutorial>();
            statue.orbColor = color;
            statue.dialogs = Dialogs("SCULPTOR_STATUE_TUTORIAL_" + color);
            tutorial.stages.Add(statue);
        }
        NewSculptorTutorial over = ScriptableObject.CreateInstance<NewSculptorTutorial>();
        over.dialogs = Dialogs("NEW_SCULPTOR_TUTORIAL_REMOVE", "NEW_SCULPTOR_TUTORIAL_DONE");
        tutorial.stages.Add(over);
    }
}
