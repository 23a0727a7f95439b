/// <summary>
/// Steps of FirstEpicChallengeTutorial reported to analytics; each is the number of the stage that raises it.
/// </summary>
public enum FirstEpicChallengeTutorialEvents
{
    SELECTED_TUTORIAL_ARROW = 1,
    FINISH = 2
}
