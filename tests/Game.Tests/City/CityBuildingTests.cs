using System.Linq;
using Reborn.TaskManaging;
using UnityEngine;
using Xunit;

public class CityBuildingTests
{
    // A player's click: the button's listeners run in a frame, then the game runs on a second.
    static void Click(System.Func<RebornButton> _button)
    {
        Engine.InAFrame(() => _button().Button.onClick.Invoke());
        EngineLoop.RunFrames(30);
    }

    [Fact]
    public void TheStartingTutorialLeadsToBuildingTheResidenceWhichIsPaidBuiltAndStandsAgainOnTheNextStart()
    {
        Engine.ToTheCityPastTheFirstCombat();
        EngineLoop.RunFrames(300);
        Assert.Single(CityManager.Instance.buildingsInsideCity);

        Click(() => TutorialPanel.Instance.nextButton);
        Click(() => TutorialPanel.Instance.nextButton);
        Engine.InAFrame(() => CityHud.Instance.writeNameWindow.inputText.text = "Nova");
        Click(() => CityHud.Instance.writeNameWindow.okButton);
        Assert.Equal("Nova", GameFSM.userSaveGame.GetUserInfo().GetUserName());
        Click(() => TutorialPanel.Instance.nextButton);
        Click(() => CityHud.Instance.buildButton);
        Click(() => CityHud.Instance.constructionWindow.buttons[1]);
        Click(() => CityHud.Instance.constructionWindow.SearchBuildingInfo("GladiatorResidence").buildButton);
        int gold = GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD), wood = GFFResourcesManager.Instance.GetResource(ResourceTypes.WOOD);
        Click(() => CityHud.Instance.placeBuildingsButtons.okButton);

        Assert.Equal(2, CityManager.Instance.buildingsInsideCity.Count);
        Assert.Equal(gold - 100, GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD));
        Assert.Equal(wood - 50, GFFResourcesManager.Instance.GetResource(ResourceTypes.WOOD));
        Task<TaskTypes> build = TaskManager<TaskTypes>.Instance.GetActiveTasks(TaskTypes.UPGRADE).Single();
        // The build's time passes; the player taps the finished building.
        Engine.InAFrame(() => build.SetProgress(1f));
        EngineLoop.RunFrames(30);
        Building residence = CityManager.Instance.FindBuilding(UniqueBuildingTypes.GLADIATOR_RESIDENCE);
        Engine.InAFrame(() => CityManager.Instance.SelectBuildingManually(residence));
        EngineLoop.RunFrames(30);
        Assert.Empty(TaskManager<TaskTypes>.Instance.GetAllActiveTasks());
        Assert.Equal(1, residence.GetLevel());
        EngineLoop.RunFrames(300, () => !SaveGameManager.Instance.IsSaving);

        Engine.NextStart();
        FSM.FSMState reached = Program.Boot(_ => { });
        Assert.Same(GameFSM.Instance.cityState, reached);
        // The statue tutorial begins as the residence stands and holds the game's saves until it ends
        // (TutorialConsumableStage.TutorialBegin): the next start has the residence as the starting tutorial's end saved it.
        Assert.Equal(new[] { "GladiatorResidence:0", "Headquarters:1" },
            CityManager.Instance.buildingsInsideCity.Select(building => building.BuildingData.originalPrefab + ":" + building.GetLevel()).OrderBy(name => name));
    }
}
