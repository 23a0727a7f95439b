/// <summary>
/// Steps of CaravanTutorial reported to analytics; each is the number of the stage that raises it.
/// </summary>
public enum CaravanTutorialEvents
{
    FINISH = 1
}
