using UnityEngine;

// The live event's objects: in the city HUD prefab, the event's info window with its parts. Art is blank.
public static partial class Scenes
{
    /// <summary>The city HUD's live-event parts: the event's info window, its timers and its special offer's button.</summary>
    static void EventHud(CityHud _hud)
    {
        ArtDeep(_hud.singlePlayerEventInfoWindow, 3);
        // Active in the prefab: the copy wakes (and hides itself) as the HUD makes it, ready to open.
        _hud.singlePlayerEventInfoWindow.gameObject.SetActive(true);
    }
}
