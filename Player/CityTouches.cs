using UnityEngine;

// What the City scene's touches meet: its camera's place above the city, the floor, the layers the city casts its
// touches at, and the name sign its naming writes (see Scenes.cs).
public static partial class Scenes
{
    /// <summary>The city's camera: above the city's near side, looking down at its middle.</summary>
    static readonly Vector3 CityCameraPosition = new Vector3(20f, 20f, 5f);
    static readonly Quaternion CityCameraRotation = Quaternion.Euler(50f, 0f, 0f);

    /// <summary>
    /// The city's floor (on the Floor layer, which a building being moved and the camera's drags are cast at) and the
    /// layer of its buildings and obstacles, which a tap selects.
    /// </summary>
    static void CityTouches(CityManager _city, Bounds _bounds)
    {
        GameObject floor = new GameObject("Floor") { layer = LayerMask.NameToLayer("Floor") };
        BoxCollider ground = floor.AddComponent<BoxCollider>();
        ground.center = _bounds.center + Vector3.down * 0.5f;
        ground.size = new Vector3(_bounds.size.x, 1f, _bounds.size.z);
        _city.movingState.floorMask = 1 << floor.layer;
        RTSCamera camera = Camera.main.GetComponent<RTSCamera>();
        SetField(camera, "layerMask", (LayerMask)_city.movingState.floorMask);
        // How far back from what it looks at the camera stands, zoomed in and out (its inspector's values).
        SetField(camera, "minZoom", 5f);
        SetField(camera, "maxZoom", 20f);
        _city.buildingAndObstaclesSelectionMask = 1 << LayerMask.NameToLayer("Default");
    }

    /// <summary>The HUD's factory, which holds the city's name sign: a text in the world that the city's naming writes.</summary>
    static void HudFactoryWithNameSign()
    {
        GameObject factory = new GameObject("CityHudFactory");
        factory.SetActive(false);
        factory.AddComponent<CityHudFactory>().m_userName3d = new GameObject("CityNameSign").AddComponent<UnityEngine.UI.Text>();
        factory.SetActive(true);
    }
}
