using UnityEngine;

/// <summary>
/// Keeps its object facing the camera given in cameraTransform (the map's mission buttons).
/// </summary>
public partial class Billboard : MonoBehaviour
{
    public Transform cameraTransform;

    private void LateUpdate()
    {
        if (cameraTransform != null)
            transform.rotation = cameraTransform.rotation;
    }
}
