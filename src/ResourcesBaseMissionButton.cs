/// <summary>
/// Conquer mission button whose setup only runs the base setup and reports success.
/// </summary>
public class ResourcesBaseMissionButton : ConquerMissionButton
{
	public override bool Setup(MapMission _mission)
	{
		base.Setup(_mission);
		return true;
	}
}
