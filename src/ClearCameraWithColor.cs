/*
 * While toggled on, this listens to the global Camera.onPostRender callback and, after this
 * GameObject's camera renders, blits its active texture onto itself through clearMaterial.
 */
using UnityEngine;

public partial class ClearCameraWithColor : MonoBehaviour
{
    public Material clearMaterial;

    private Camera myCamera;

    private void Awake()
    {
        myCamera = GetComponent<Camera>();
    }

    private void OnDestroy()
    {
        Camera.onPostRender -= MyPostRender;
    }

    public void Toggle(bool _toggle)
    {
        if (_toggle)
        {
            Camera.onPostRender += MyPostRender;
        }
        else
        {
            Camera.onPostRender -= MyPostRender;
        }
    }

    public void MyPostRender(Camera cam)
    {
        // The callback fires for every camera, so all others are ignored.
        if (cam == myCamera)
        {
            Graphics.Blit(cam.activeTexture, cam.activeTexture, clearMaterial);
        }
    }
}
