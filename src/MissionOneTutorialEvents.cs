/// <summary>
/// Steps of MissionOneTutorial reported to analytics; each is the number of the stage that raises it.
/// </summary>
public enum MissionOneTutorialEvents
{
    SHOW_DIALOG = 1,
    FIRST_MISSION_BUTTON_TUTORIAL_ARROW = 2,
    BUY_BUTTON_TUTORIAL_ARROW = 3,
    FINISH = 4
}
