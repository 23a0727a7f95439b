/*
 * Keeps a UI element pinned over a world point: each frame it projects the point through the scene
 * camera and places the element there in UI space, scaling it by depth.
 */
using UnityEngine;

public partial class FixUIPositionToWorldPoint : MonoBehaviour 
{
    // Use this for initialization
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Start () 
    {
        myRectTransform = GetComponent<RectTransform>();
        originalScale = myRectTransform.localScale;
		uiCamera = canvas.worldCamera;
        // Seeds the anchor from tempAnchor's position at start. SetWorldAnchorPoint can move it
        // later.
        SetWorldAnchorPoint(tempAnchor.position);
    }
	
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void LateUpdate ()
    {		
        // LateUpdate runs after Update, so the projection uses this frame's camera position.
        Vector3 uiPosition = ScreenResolutionChanger.RtCamera.WorldToScreenPoint(worldAnchorPoint);
		myRectTransform.position = uiCamera.ScreenToWorldPoint(uiPosition);
		// The screen point's z is its depth from the camera, so zoomModifier maps that distance to
		// a scale factor applied to the element's starting scale.
		float zoomScale = zoomModifier.Evaluate(uiPosition.z);
		myRectTransform.localScale = originalScale * zoomScale;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void SetWorldAnchorPoint(Vector3 _worldAnchorPoint)
    {
        worldAnchorPoint = _worldAnchorPoint;
    }

}
