using System.Runtime.CompilerServices;
using UnityEngine;

public partial class SetCanvasBounds : MonoBehaviour
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        // Test mode is always forced off, so the following editor check changes nothing.
        this.testModeEnabled = false;
        if (!Application.isEditor)
        {
            this.testModeEnabled = false;
        }
        // Removes only this component when no safe-area inset applies.
        if (!this.MustbeApplied())
        {
            Object.Destroy(this);
            return;
        }
        if (this.canvasScaler != null)
        {
            UnityEngine.UI.CanvasScaler obj = this.canvasScaler;
            Vector2 referenceResolution = this.canvasScaler.referenceResolution;
            // Widens only the reference width, keeping its height.
            obj.referenceResolution = new Vector2(3090f, referenceResolution.y);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool MustbeApplied()
    {
        if (this.testModeEnabled)
        {
            return true;
        }
        // Outside test mode, only iPhone builds with a nonzero left or bottom inset are adjusted.
        if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            return false;
        }
        Rect safeArea = this.GetSafeArea();
        return safeArea.x > 0f || safeArea.y > 0f;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private Rect GetSafeArea()
    {
        if (!this.testModeEnabled)
        {
            return Screen.safeArea;
        }
        float num = this.testHorizontalMargin;
        float num2 = this.testBottomMargin;
        // Margins come from the test fields: equal left and right, bottom only, none at top.
        float num3 = (float)Screen.width - this.testHorizontalMargin * 2f;
        float num4 = (float)Screen.height - this.testBottomMargin;
        return new Rect(num, num2, num3, num4);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ApplySafeArea(Rect area)
    {
        // Converts pixel corners to 0..1 anchors; e.g. x 44 on a 2436 wide screen gives 0.018.
        Vector2 vector = area.position;
        Vector2 vector2 = area.position + area.size;
        vector.x /= (float)Screen.width;
        vector.y /= (float)Screen.height;
        vector2.x /= (float)Screen.width;
        vector2.y /= (float)Screen.height;
        this.panel.anchorMin = vector;
        this.panel.anchorMax = vector2;
        Tooltip.LeftMargin = area.x;
        Tooltip.RigthMargin = area.x;
        Tooltip.TopMargin = 0f;
        Tooltip.BottomhMargin = area.y;
        // Stored so Update reapplies only when the area changes.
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
