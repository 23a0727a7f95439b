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
        CameraPan(camera);
        _city.buildingAndObstaclesSelectionMask = 1 << LayerMask.NameToLayer("Default");
    }

    /// <summary>
    /// How a scene's camera follows a finger dragged on its floor and a pinch or the wheel (its inspector's values): the
    /// pan eases in (smooth) once the finger has gone half a unit and glides on after it is lifted; the zoom springs
    /// back inside its limits. The touch's point is the render camera's own (the resolution changer's scale is 1 here).
    /// </summary>
    static void CameraPan(RTSCamera _camera)
    {
        SetField(_camera, "smooth", 20f);
        SetField(_camera, "umbralToStartMoving", 0.25f);
        SetField(_camera, "inertiaMultiplier", 1f);
        SetField(_camera, "inertiaReduction", 0.9f);
        SetField(_camera, "zoomSpeed", 60f);
        SetField(_camera, "zoomLimitsOffset", 0.1f);
        SetField(_camera, "zoomSpringUmbral", 0.2f);
        SetField(_camera, "zoomSpringCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
        SetField(_camera, "screenResolutionChangerMultiplier", 1f);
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
