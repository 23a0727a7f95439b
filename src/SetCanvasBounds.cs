/*
 * Fits a UI panel to the device safe area and passes the same margins to Tooltip. On creation the
 * component destroys itself unless test mode is on or the device is an iPhone whose safe area
 * starts away from the origin. Update then reads the safe area every frame and calls ApplySafeArea
 * only when the rectangle differs from the one it last applied.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class SetCanvasBounds : MonoBehaviour
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        this.testModeEnabled = false;
        if (!Application.isEditor)
        {
            this.testModeEnabled = false;
        }
        if (!this.MustbeApplied())
        {
            Object.Destroy(this);
            return;
        }
        if (this.canvasScaler != null)
        {
            // Only the reference width changes, to 3090; the height is kept.
            this.canvasScaler.referenceResolution = new Vector2(3090f, this.canvasScaler.referenceResolution.y);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool MustbeApplied()
    {
        if (this.testModeEnabled)
        {
            return true;
        }
        if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            return false;
        }
        Rect safeArea = this.GetSafeArea();
        // Only a safe area offset on x or y counts, so a safe area that is trimmed just at the top
        // or right does not apply.
        return safeArea.x > 0f || safeArea.y > 0f;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private Rect GetSafeArea()
    {
        if (!this.testModeEnabled)
        {
            return Screen.safeArea;
        }
        // The test rectangle removes the horizontal margin on both sides and the bottom margin
        // only.
        return new Rect(this.testHorizontalMargin, this.testBottomMargin, Screen.width - this.testHorizontalMargin * 2f, Screen.height - this.testBottomMargin);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ApplySafeArea(Rect area)
    {
        Vector2 anchorMin = area.position;
        Vector2 anchorMax = area.position + area.size;
        // Converts pixels into normalized anchors. Example: on a 2436x1125 screen, a safe area at
        // (132, 63) sized 2172x1062 gives min (0.054, 0.056) and max (0.946, 1).
        anchorMin.x /= Screen.width;
        anchorMin.y /= Screen.height;
        anchorMax.x /= Screen.width;
        anchorMax.y /= Screen.height;
        this.panel.anchorMin = anchorMin;
        this.panel.anchorMax = anchorMax;
        // Both side margins take the left inset, and the top margin is always zero.
        Tooltip.LeftMargin = area.x;
        Tooltip.RigthMargin = area.x;
        Tooltip.TopMargin = 0f;
        Tooltip.BottomhMargin = area.y;
        this.lastSafeArea = area;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Update()
    {
        Rect safeArea = this.GetSafeArea();
        if (safeArea != this.lastSafeArea)
        {
            this.ApplySafeArea(safeArea);
        }
    }
}
