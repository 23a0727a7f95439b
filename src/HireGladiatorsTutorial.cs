/// <summary>
/// Inherits all behaviour from BuildingsCompletedTutorial, and its stage update does nothing.
/// </summary>
public class HireGladiatorsTutorial : BuildingsCompletedTutorial
{
	public HireGladiatorsTutorial()
	{
	}

	protected override void UpdateStages()
	{
	}
}
