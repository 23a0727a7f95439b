using UnityEngine;

// The live event's carnival: on the Splash scene's GameFSM, the live-event manager's carnival configurator; in the City
// scene, the place where the carnival's city piece stands. Art is blank.
public static partial class Scenes
{
    /// <summary>The live-event manager's carnival configurator, which loads an event's carnival's assets.</summary>
    static void CarnivalPrefabs(GameFSM _game)
    {
        _game.prefabs.liveEventManager.carnivalConfigurator = ScriptableObject.CreateInstance<CarnivalConfigurator>();
    }

    /// <summary>The city's place for a carnival's piece (its merchant and spin): behind the headquarters, in the camera's view.</summary>
    static void CarnivalCity(CityManager _city)
    {
        _city.seasonEventPlaceHolder = new GameObject("SeasonEventPlaceHolder").transform;
        _city.seasonEventPlaceHolder.position = new Vector3(20f, 0f, 29f);
    }
}
