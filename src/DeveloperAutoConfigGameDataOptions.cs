using UnityEngine;
using System.Runtime.CompilerServices;

/// <summary>
/// Main object that allow the "Developer Tools" system to generate certain player data based on this rule
/// </summary>
[System.Serializable]
public class DeveloperAutoConfigGameDataOptions
{
    public string cityName;
    public int cityLevel;
    public GFFResourcesCollection[] resourcesToAdd;
    /// <summary>
    /// path and missions known are not configurable anymore
    /// mantained for legacy safety
    /// always will be add automatically the last path and the last mission
    /// </summary>
    public int pathToUnlock;
    public int missionToUnlock;
    public bool enableTutorials;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override string ToString()
    {
        // Arrays print only their type name, so resourcesToAdd does not list its contents here.
        return $"CityName: {cityName}, CityLevel: {cityLevel}, ResourcesToAdd: {resourcesToAdd}, PathToUnlock: {pathToUnlock}, MissionToUnlock: {missionToUnlock}, EnableTutorials: {enableTutorials}";
    }
}
