/// <summary>
/// Steps of DialogAfterLevelUpTutorial reported to analytics; each is the number of the stage that raises it.
/// </summary>
public enum DialogAfterLevelUpTutorialEvents
{
    FINISH = 1
}
