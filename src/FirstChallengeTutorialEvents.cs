/// <summary>
/// Steps of FirstChallengeTutorial reported to analytics; each is the number of the stage that raises it.
/// </summary>
public enum FirstChallengeTutorialEvents
{
    SELECTED_TUTORIAL_ARROW = 1,
    SHOW_DIALOG = 2,
    CHALLENGE_BUTTON_TUTORIAL_ARROW = 3,
    FINISH = 4
}
