/// <summary>
/// Steps of FirstHardChallengeTutorial reported to analytics; each is the number of the stage that raises it.
/// </summary>
public enum FirstHardChallengeTutorialEvents
{
    SELECTED_TUTORIAL_ARROW = 1,
    FINISH = 2
}
