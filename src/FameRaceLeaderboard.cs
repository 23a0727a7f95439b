using System;
using System.Collections.Generic;

/// <summary>
/// The fame race as GameSparksManager.GetFameRace reads it: the player's entry and the entries
/// ranked before it, until endTime.
/// </summary>
public class FameRaceLeaderboard
{
	public DateTime endTime;
	public string eventName;
	public FameRaceEntry player;
	public List<FameRaceEntry> playersBefore = new List<FameRaceEntry>();
}
