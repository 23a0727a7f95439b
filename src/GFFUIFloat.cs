using UnityEngine;
using UnityEngine.UI;

public partial class GFFUIFloat : MonoBehaviour
{
    #region Properties
    public static float NextClick { get; set; }
    #endregion

    #region Methods
    #region UNITY_EVENTS

    /// <summary>
    /// Store references and initializes stuff
    /// Attention! IT contains the action on which the UI is hidden!
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected virtual void Awake()
    {
        // The scale is captured before any zoom scaling, so later scaling multiplies from the
        // authored size rather than compounding.
        myRectTransform = GetComponent<RectTransform>();
        originalScale = myRectTransform.localScale;

        GameObject[] canvasPlaneObjects = GameObject.FindGameObjectsWithTag("HudCamera");
        foreach (GameObject obj in canvasPlaneObjects)
        {
            Canvas c = obj.GetComponent<Canvas>();
            if (c != null)
            {
                uiCamera = c.worldCamera;
                break;
            }
        }

        // The first Awake hides the panel until Open is called. Open sets initialized as well, so
        // a panel opened before its first Awake is not hidden.
        if (!initialized)
        {
            this.gameObject.SetActive(false);
            initialized = true;
        }
        
        // Children of a floating panel are made unmaskable, so a parent mask cannot clip them
        // while they follow a building.
        if (floating)
        {
            // Disable masks in floating elements to avoid bugs
            var masks = GetComponentsInChildren<MaskableGraphic>();
            foreach (var mask in masks)
            {
                mask.maskable = false;
            }
        }

    }

    /// <summary>
    /// Open the  UI with or without a target
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public virtual void Open(Transform _target)
    {
        initialized = true;

        // A floating panel has nothing to follow without a target, so it stays hidden.
        if (_target == null && floating) return;

        gameObject.SetActive(true);
        Building building = _target != null ? _target.GetComponent<Building>() : null;
        // Offsets are resized only on axes already non-zero. Top panels sit at least 2 units out
        // along the positive axis, others at least 2 units along the negative axis. For example,
        // xSize 5 gives 4 when on top and -5 otherwise.
        if (building != null && autoOffsetBuilding)
            // offset positions will be aware of building sizes if update is needed
            if(isTop)
            {
                if (offset3D.x != 0) offset3D.x = Mathf.Clamp(building.xSize - 1, 2, float.MaxValue);
                if (offset3D.z != 0) offset3D.z = Mathf.Clamp(building.ySize - 1, 2, float.MaxValue);
            }   
            else
            {
                if (offset3D.x != 0) offset3D.x = Mathf.Clamp(-building.xSize, float.MinValue, -2);
                if (offset3D.z != 0) offset3D.z = Mathf.Clamp(-building.ySize, float.MinValue, -2);
            }

        target = _target;
        mainCamera = ScreenResolutionChanger.RtCamera;

        if ( floating ) PlaceWidgetOver3DElement(target);
    }


    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public virtual void Close()
    {
   
    }



    /// <summary>
    /// Writes information of a worldspace to a screenspace
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected virtual void Update()
    {
        if (floating)
        {
            //Move widget over building
            if (target != null)
                PlaceWidgetOver3DElement(target);
        }
    }
    #endregion

    /// <summary>
    /// Set 2D position over the transform passed as parameter.
    /// Calculations are made to be presented in screen space overlay
    /// </summary>
    /// <param name="_target">Transform in 3D space</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void PlaceWidgetOver3DElement(Transform _target)
    {
        // Sometimes, GameObjects.Camera are null when changing scene.
        if (mainCamera == null)
        {
            mainCamera = ScreenResolutionChanger.RtCamera;
        }

        if (uiCamera == null)
        {
            GameObject canvas = GameObject.FindGameObjectWithTag("HudCamera");
            if (canvas != null) uiCamera = canvas.GetComponent<Canvas>().worldCamera;
        }
        if (myRectTransform == null)
        {
            myRectTransform = GetComponent<RectTransform>();
        }

        if (mainCamera == null || uiCamera == null || myRectTransform == null)
        {
            return;
        }

        // The world point is projected through the game camera and then turned back into a world
        // position on the HUD camera, so the panel lines up with the building on screen.
        Vector3 screenPoint = mainCamera.WorldToScreenPoint(_target.position + offset3D);

        myRectTransform.position = uiCamera.ScreenToWorldPoint(screenPoint) + new Vector3(offset2D.x, offset2D.y, 0);

        // Scale depends of zoom
        float scale = zoomModifier.Evaluate(screenPoint.z);

        Vector3 localPosition = myRectTransform.localPosition;
        // Depth is flattened so the panel stays on the canvas plane.
        localPosition.z = 0;
        myRectTransform.localPosition = localPosition;

        myRectTransform.localScale = originalScale * scale;
    }
    #endregion
}
