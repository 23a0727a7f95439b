/*
 * Gives MissionPath its campaign missions, mission chests, random missions, single-player events
 * and other missions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class MissionPath
{
    public CampaignMapMission[] campaignMissions;
    public MissionChestInMap[] missionChests;
    /// <summary>
    /// Held as an IEnumerable, so if it is assigned a deferred query, each enumeration runs that
    /// query again.
    /// </summary>
    public IEnumerable<MapMission> otherMissions;
    public RandomMapMission[] randomMissions;
    public RandomMapMission[] singlePlayerEvents;
}
