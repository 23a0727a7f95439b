/*
 * Holds clan war settings for one arena and two teams, each team having a dead zone, clamp, fame
 * and multiplier that start at 10, 50, 65 and 1. ConvertToDictionary flattens them under short
 * keys suffixed 1 or 2 for the team, and ToString prints them grouped by team.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClanWarArenaConfig {

	public const int DEFAULT_DEAD_ZONE = 10;
	public const int DEFAULT_CLAMP = 50;
	public const int DEFAULT_FAME = 65;

	public int arenaIndex;
	public int deadZone1;
	public int deadZone2;
	public int clamp1;
	public int clamp2;
	public int fame1;
	public int fame2;
	public float multiplier1;
	public float multiplier2;

	public ClanWarArenaConfig(int _arenaIndex) {
		arenaIndex = _arenaIndex;
		deadZone1 = deadZone2 = DEFAULT_DEAD_ZONE;
		clamp1 = clamp2 = DEFAULT_CLAMP;
		fame1 = fame2 = DEFAULT_FAME;
		multiplier1 = multiplier2 = 1f;
	}

	/// <summary>
	/// Leaves out arenaIndex and holds only the eight per-team values.
	/// </summary>
	public  Dictionary<string, object> ConvertToDictionary() {
		

		Dictionary<string, object> dic = new Dictionary<string, object>();

		dic.Add("d1", deadZone1);
		dic.Add("d2", deadZone2);
		dic.Add("c1", clamp1);
		dic.Add("c2", clamp2);
		dic.Add("m1", multiplier1);
		dic.Add("m2", multiplier2);
		dic.Add("f1", fame1);
		dic.Add("f2", fame2);

		return dic;
	}

	public override string ToString() {

		return string.Format ("[ClanWarArenaSetup]: [Team 1: {0}, {1}, {2}, {3}], [Team 2: {4}, {5}, {6}, {7}]", deadZone1, clamp1, multiplier1, fame1, deadZone2, clamp2, multiplier2, fame2);

	}
}
