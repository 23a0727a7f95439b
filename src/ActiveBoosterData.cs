/*
 * Serializable record of an active booster: its id, booster type and end time.
 */
using System;
using UnityEngine.Analytics;

[Serializable]
public class ActiveBoosterData
{
    public string id;

	public BoosterType type;

	public DateTime endDate;
}
