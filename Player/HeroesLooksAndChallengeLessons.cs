using UnityEngine;

// Lessons of the city (the heroes' tokens and residence, the tailor's looks and its tint bottles), of the map (its first
// challenges of each difficulty) and of the first combat (the stun jump), with the fields their scenes set.
public static partial class Scenes
{
    /// <summary>
    /// The city's lessons of the heroes and the looks: a hero's tokens owned; the headquarters at level 2 shows where the
    /// heroes' residence is built (the build window's gladiators' tab); the tailor standing, its customization window
    /// led through (its tints free in the lesson), and the tint bottles' way to it.
    /// </summary>
    static void HeroesAndLooksLessons()
    {
        HeroesTutorialHeroToken token = ScriptableObject.CreateInstance<HeroesTutorialHeroToken>();
        token.dialogs = Dialogs("HEROES_TUTORIAL_HERO_TOKEN");
        HeroesTutorialShowBuilding residence = ScriptableObject.CreateInstance<HeroesTutorialShowBuilding>();
        residence.cityLvlForTutorial = 2;
        residence.buildingConstructionTab = 1;
        residence.dialogs = Dialogs("HEROES_TUTORIAL_SHOW_BUILDING");
        CustomizationTutorial looks = ScriptableObject.CreateInstance<CustomizationTutorial>();
        looks.dialogs = Dialogs("CUSTOMIZATION_TUTORIAL_HIRED", "CUSTOMIZATION_TUTORIAL_BUILDING", "CUSTOMIZATION_TUTORIAL_SELECT",
            "CUSTOMIZATION_TUTORIAL_TINT", "CUSTOMIZATION_TUTORIAL_APPLY", "CUSTOMIZATION_TUTORIAL_END");
        TintBottleTutorial bottles = ScriptableObject.CreateInstance<TintBottleTutorial>();
        bottles.dialogs = Dialogs("TINT_BOTTLE_TUTORIAL");
        Object.FindObjectOfType<Tutorial>().stages.AddRange(new TutorialConsumableStage[] { token, residence, looks, bottles });
    }

    /// <summary>The map's lessons of its first normal, hard and epic challenges.</summary>
    static void ChallengeLessons(Tutorial _lessons)
    {
        FirstChallengeTutorial normal = ScriptableObject.CreateInstance<FirstChallengeTutorial>();
        normal.dialogs = Dialogs("FIRST_CHALLENGE_TUTORIAL", "FIRST_CHALLENGE_TUTORIAL_TOUCH");
        FirstHardChallengeTutorial hard = ScriptableObject.CreateInstance<FirstHardChallengeTutorial>();
        hard.dialogs = Dialogs("FIRST_HARD_CHALLENGE_TUTORIAL");
        FirstEpicChallengeTutorial epic = ScriptableObject.CreateInstance<FirstEpicChallengeTutorial>();
        epic.dialogs = Dialogs("FIRST_EPIC_CHALLENGE_TUTORIAL");
        _lessons.stages.AddRange(new TutorialConsumableStage[] { normal, hard, epic });
    }

    /// <summary>The first combat's lesson of a skill aimed at the first enemy, its texts in the combat's text panel.</summary>
    static void StunJumpLesson(Tutorial _tutorial, NewCombatHud _hud)
    {
        StunJumpTutorial jump = ScriptableObject.CreateInstance<StunJumpTutorial>();
        jump.combatHud = _hud;
        jump.skillToActive = Resources.Load<ActiveSkillSO>("Skills/Active/Strike");
        jump.dialogs = Texts("STUN_JUMP_TUTORIAL_SKILL", "STUN_JUMP_TUTORIAL_TARGET");
        _tutorial.stages.Add(jump);
    }
}
