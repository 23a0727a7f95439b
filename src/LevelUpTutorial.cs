/// <summary>
/// The tutorial stage that teaches levelling a gladiator up; other stages wait until it is done.
/// </summary>
public class LevelUpTutorial : CityTutorial
{
    protected override void UpdateStages()
    {
    }
}
