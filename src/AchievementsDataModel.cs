/*
 * Serializable container for achievement progress: per-key counters and levels, pending reward
 * counts by key, and an array of assigned achievement keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AchievementsDataModel
{
  public Dictionary<string, AchievementsDataModel.AchievementData> achievements;
  public Dictionary<string, int> pendingRewards;
  public string[] assignedAchievements;

  [Serializable]
  public class AchievementData
  {
    public float currentValue;
    public int timesAssigned;
    public int lockedLevel;
    public int retroActiveLevels;
  }
}
