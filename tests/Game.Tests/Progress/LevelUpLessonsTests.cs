using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The city's lessons of a gladiator's growth, played by typed touches from a new player's city (NewPlayer), whose
// gladiator's XP potion filled his experience.
public class LevelUpLessonsTests
{
    /// <summary>The training building built from the city's build window and its build completed by a touch.</summary>
    static readonly string[] TrainingBuilt =
    {
        "tap divisionChangeWindow/closeButton", "tap buildButton", "tap GLADIATORS", "tap ConstructionInfo/buildButton#4", "tap okButton", "wait 130",
        "tap SwordShieldTraining", "wait 3",
    };

    /// <summary>The level up's lesson, from its first dialog to its last.</summary>
    static readonly string[] LevelUpLesson =
    {
        "tap nextButton", "tap GladiatorResidence", "tap specialButton", "tap Spartacus/btn", "tap promoteBtn", "tap multiResourcesButtonInstance/buyButton",
        "wait 75", "tap selectButton#1", "wait 3", "tap nextButton",
    };

    // The training building's build completed: the level up's lesson leads from the residence (another building touched
    // meanwhile is not selected) to the gladiator's level up and his new skill; the next start shows the dialog after it
    // and not the lesson again.
    [Fact]
    public void ATrainingBuildingBringsTheLevelUpLessonOnceAndTheDialogAfterItOnTheNextStart()
    {
        List<string> logged = new List<string>();
        NewPlayer.InTheCity(logged);
        List<string> told = NewPlayer.Type(TrainingBuilt.Concat(new[] { "screen", "tap nextButton", "tap Headquarters", "screen" }).ToArray());
        Assert.Contains("  text  TutorialPanel/Text: \"Your gladiator has the experience to level up. Level him up at the training grounds.\"", told);
        Assert.DoesNotContain(told.SkipWhile(line => line != "> tap Headquarters"), line => line.Contains("buildingSelectedButtons/buildingName"));
        told = NewPlayer.Type("tap GladiatorResidence", "tap specialButton", "tap Spartacus/btn", "tap promoteBtn", "tap multiResourcesButtonInstance/buyButton",
            "wait 75", "tap selectButton#1", "wait 3", "screen", "tap nextButton");
        Assert.Contains("  text  TutorialPanel/Text: \"Your gladiator is stronger and has a new skill.\"", told);
        Assert.DoesNotContain(logged, line => line.Contains("Exception"));
        Assert.True(Tutorial.Instance.isTutorialDone<LevelUpTutorial>());
        Assert.Single(GameFSM.gameData.fighters.Single().activeSkills);
        Engine.NextStart();
        Program.Boot(_ => { });
        told = NewPlayer.Type("wait 3", "screen");
        Assert.Single(told, line => line.StartsWith("  text  TutorialPanel/Text: "));
        Assert.Contains("  text  TutorialPanel/Text: \"Fight to earn experience: each level makes your gladiators stronger.\"", told);
    }

    // Once the level up's lesson is done, a fight's wounds bring the infirmary's build lesson on the return to the city:
    // its arrows lead to the build window's gladiators' tab and the infirmary (placing it cancelled goes back to the build
    // button), and the infirmary built hands on to the heal's lesson.
    [Fact]
    public void AWoundedGladiatorAfterTheLevelUpLessonBringsTheInfirmarysBuildLesson()
    {
        NewPlayer.InTheCity();
        NewPlayer.Type(TrainingBuilt.Concat(LevelUpLesson).ToArray());
        Engine.NextStart();
        Program.Boot(_ => { });
        // (A lost fight leaves the wounded gladiator's player on the map, whose city button goes back. The mission's dice are
        // the clock's: about one fight in five, the levelled-up gladiator wins it unhurt and is back in the city, where he
        // fights it again past the windows that a won fight opens.)
        string[] fight =
        {
            "tap CampaignMatch_0_0-1 (CAMPAIGN)", "tap buyButton", "wait 5", "tap referenceFighterInfo/button", "tap Cell(0,-2)", "tap toCombatButton",
            "wait 15", "tap surrenderButton", "wait 5", "tap skipBtn", "wait 5", "tap cityBtn", "wait 5", "screen",
        };
        List<string> told = NewPlayer.Type(new[] { "wait 3", "tap nextButton", "tap mapButton", "wait 5", "tap nextButton", "tap nextButton", "tap power",
            "tap randomMissionWindow/closeButton" }.Concat(fight).ToArray());
        for (int again = 0; again < 5 && GameFSM.gameData.fighters.Single().normalizedHealth == 1; again++)
            told = NewPlayer.Type(new[] { "tap likeFacebookWindow/closeButton", "wait 3", "tap rateWindow/closeButton", "tap mapButton", "wait 5" }.Concat(fight).ToArray());
        Assert.Contains("  text  TutorialPanel/Text: \"Your gladiator is hurt. Build an infirmary to heal him.\"", told);
        told = NewPlayer.Type("tap nextButton", "tap buildButton", "tap GLADIATORS", "tap ConstructionInfo/buildButton", "tap noButton", "screen");
        Assert.Contains("  touch CityHud/Hud/hud/buildButton", told);
        Assert.DoesNotContain("  touch CityHud/Hud/hud/mapButton", told);
        told = NewPlayer.Type("tap buildButton", "tap GLADIATORS", "tap ConstructionInfo/buildButton", "tap okButton", "wait 130", "tap Infirmary", "wait 3", "screen");
        Assert.True(Tutorial.Instance.isTutorialDone<BuildInfirmaryTutorial>());
        Assert.Contains("  text  TutorialPanel/Text: \"Your gladiator is hurt. Heal him in the infirmary.\"", told);
    }

    // The gladiator trained after his level up, and the hours his training point lasts spent on the map: back in the city,
    // after the dialog after the level up, the lost training's lesson leads from the residence (another building touched
    // meanwhile is not selected) to his window, where his training bar drops; the next start does not show it again.
    [Fact]
    public void TrainingRunOutWhileOnTheMapBringsTheLostTrainingLessonOnce()
    {
        NewPlayer.InTheCity();
        List<string> told = NewPlayer.Type(TrainingBuilt.Concat(LevelUpLesson).Concat(new[] { "tap GladiatorResidence", "tap specialButton", "tap Spartacus/btn", "tap trainBtn",
            "tap Train Spartacus/actionButton", "wait 100", "tap mapButton", "wait 5", "tap nextButton", "tap nextButton", "tap power",
            "tap randomMissionWindow/closeButton", "wait 9000", "tap cityBtn", "wait 5", "tap nextButton", "screen", "tap nextButton", "tap Headquarters", "screen" }).ToArray());
        Assert.Contains("  text  TutorialPanel/Text: \"A gladiator who does not train loses his training.\"", told);
        Assert.DoesNotContain(told.SkipWhile(line => line != "> tap Headquarters"), line => line.Contains("buildingSelectedButtons/buildingName"));
        NewPlayer.Type("tap GladiatorResidence", "tap specialButton", "tap Spartacus/btn", "wait 3");
        Assert.True(Tutorial.Instance.isTutorialDone<LostTrainingTutorial>());
        Assert.Equal(0, GameFSM.gameData.fighters.Single().training);
        Engine.NextStart();
        Program.Boot(_ => { });
        Assert.DoesNotContain("  text  TutorialPanel/Text: \"A gladiator who does not train loses his training.\"", NewPlayer.Type("wait 3", "screen"));
    }

    // A silver statue given by the service's inbox (stubs/GameSparks/Answers/silver-statue-gift) and claimed: the next
    // start's lesson leads from the residence (another building touched meanwhile is not selected) to the hiring window
    // on the silver statue, opened; the next start does not show it again.
    [Fact]
    public void ASilverStatueClaimedFromTheInboxBringsItsLessonOnceOnTheNextStart()
    {
        LiveEventJobsTests.InTheCityAnswering("silver-statue-gift");
        NewPlayer.Type("tap divisionChangeWindow/closeButton", "wait 3", "tap xBtn", "tap messagesAndSocailBtn", "tap showAndHideButton", "tap openGiftButton",
            "wait 3", "tap areaToClickAndOpenChest", "wait 5", "tap claimBtn", "wait 3");
        Assert.Equal(1u, GameFSM.gameData.GetOwnedStatues(Resources.Load<StatueSO>("Statues/Fighter_Statue_Silver")));
        Engine.NextStart();
        Program.Boot(_ => { });
        List<string> told = NewPlayer.Type("wait 3", "screen", "tap nextButton", "wait 2", "tap Headquarters", "screen");
        Assert.Contains("  text  TutorialPanel/Text: \"You own a silver statue. Open it in the residence: its gladiators are stronger.\"", told);
        Assert.DoesNotContain(told.SkipWhile(line => line != "> tap Headquarters"), line => line.Contains("buildingSelectedButtons/buildingName"));
        told = NewPlayer.Type("tap GladiatorResidence", "wait 2", "tap hireGladiatorButton", "wait 2", "screen");
        Assert.Contains("  text  CityHud/Hud/WINDOWS/gladiatorHiringWindow/stauteTypeText: \"Silver statue\"", told);
        Assert.False(Tutorial.Instance.isTutorialDone<SilverStatueTutorial>());
        NewPlayer.Type("tap openButton", "wait 10");
        Assert.True(Tutorial.Instance.isTutorialDone<SilverStatueTutorial>());
        Engine.NextStart();
        Program.Boot(_ => { });
        Assert.DoesNotContain(NewPlayer.Type("wait 3", "screen"), line => line.Contains("TutorialPanel/"));
    }
}
