/// <summary>
/// One player's row in the fame race.
/// </summary>
public class FameRaceEntry
{
	public string playerId;
	public int points;
	public int position;
	public string displayName;
	public string pictureURL;
	public int location;
	public string teamId;
	public string teamName;
	public int experienceLevel;
	public int headset;
}
