/*
 * Shows a still, low-resolution, blurred capture of the main camera behind a window. WindowOpened
 * renders the camera into a render texture, reuses a texture passed in, or falls back to a
 * half-transparent black tint. A coroutine then turns off the camera and its blur one frame later,
 * so the capture stays still. DisableRenderTexture turns the camera back on and is meant for when
 * the window closes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

using System.Collections;

public partial class RenderTextureBackground : MonoBehaviour 
{
    /// <summary>
    /// Static, so all instances share it; once any instance finds the camera without a target
    /// texture, it stays false.
    /// </summary>
    static bool mainCameraHasRT = true;

    /// <summary>Shows the blurred screen behind the window.</summary>
    public RawImage imageRT;

    private Camera mainCamera;
    /// <summary>
    /// Either created here or taken from the camera's own target texture; it is kept and reused on
    /// later opens.
    /// </summary>
    private RenderTexture screenRT;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void WindowOpened(Texture _recycledTexture)
    {
        if (mainCamera == null) mainCamera = Camera.main;

        if (mainCamera != null && _recycledTexture == null)
        {
            if (mainCamera.targetTexture == null)
                mainCameraHasRT = false;

            if (screenRT == null)
            {
                if (mainCameraHasRT == false)
                {
                    // One fifth of the screen on each side: a 1920x1080 screen gives a 384x216
                    // texture, which bilinear filtering scales up.
                    screenRT = new RenderTexture(Mathf.RoundToInt(Screen.width * 0.2f), Mathf.RoundToInt(Screen.height * 0.2f), 16, RenderTextureFormat.ARGB32);
                    screenRT.name = "RenderTextureBackground";
                    screenRT.useMipMap = false;

                    screenRT.anisoLevel = 0;
                    screenRT.wrapMode = TextureWrapMode.Clamp;
                    screenRT.filterMode = FilterMode.Bilinear;

                    mainCamera.targetTexture = screenRT;
                }
                else
                    screenRT = mainCamera.targetTexture;
            }

            if (mainCamera != null && mainCamera.GetComponent<BlurOptimized>() != null)
            {
                mainCamera.GetComponent<BlurOptimized>().enabled = true;
            }
            imageRT.texture = screenRT;

            StartCoroutine(DelayedCameraDisable());

            imageRT.color = new Color(1, 1, 1, 1);
        }
        else if (_recycledTexture != null)
        {
            imageRT.texture = _recycledTexture;
            imageRT.color = new Color(1, 1, 1, 1);
        }
        else
        {
            imageRT.color = new Color(0, 0, 0, 0.5f);
            imageRT.material = null;
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void DisableRenderTexture()
    {
        if (mainCamera != null)
        {
            mainCamera.enabled = true;
            // The camera may lack a BlurOptimized component, so this is null-checked like the calls
            // in WindowOpened.
            if (mainCamera.GetComponent<BlurOptimized>() != null)
                mainCamera.GetComponent<BlurOptimized>().enabled = false;

            // Detaches only a texture this class assigned; a camera that had its own target keeps
            // it.
            if (!mainCameraHasRT)
                mainCamera.targetTexture = null;
        }

        // Stops a pending DelayedCameraDisable, so it cannot switch the camera off after it was
        // just turned back on.
        StopAllCoroutines();
    }

    #region Coorutines
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    IEnumerator DelayedCameraDisable()
    {
        mainCamera.targetTexture = screenRT;
        mainCamera.Render();

        // Waiting until the end of the frame lets the blurred frame land in the texture before the
        // camera stops rendering.
        yield return new WaitForEndOfFrame();

        if (mainCamera != null && mainCamera.GetComponent<BlurOptimized>() != null)
        {
            mainCamera.enabled = false;
            mainCamera.GetComponent<BlurOptimized>().enabled = false;
        }
    }
    #endregion
}
