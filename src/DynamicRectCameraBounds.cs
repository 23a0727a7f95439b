/*
 * Models a rectangular camera boundary on the XZ plane whose size and centre blend between a
 * minimum and a maximum setup by a progress value. Awake preallocates four segments, which
 * GetBoundsSegments rewrites from currentProgress on every call, and SetProgress moves that
 * progress.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public partial class DynamicRectCameraBounds : AbstractCameraBounds
{
    public DynamicRectCameraBounds() : base() {}

    private void Awake()
    {
        // The same four segment objects are reused, so GetBoundsSegments needs Awake to have run
        // first and returns the same list every time; a caller that keeps it sees later updates.
        segments = new List<BoundsSegment>(4);
        segments.Add(new BoundsSegment(Vector3.zero, Vector3.zero));
        segments.Add(new BoundsSegment(Vector3.zero, Vector3.zero));
        segments.Add(new BoundsSegment(Vector3.zero, Vector3.zero));
        segments.Add(new BoundsSegment(Vector3.zero, Vector3.zero));
    }

    public override List<BoundsSegment> GetBoundsSegments()
    {
        // Mathf.Lerp clamps the progress to 0..1; for example, minWidth 10, maxWidth 20 and
        // progress 0.5 give width 15, so the corners sit 7.5 left and right of the centre.
        float width = Mathf.Lerp(minWidth, maxWidth, currentProgress);
        float height = Mathf.Lerp(minHeight, maxHeight, currentProgress);
        Vector3 referencePosition = Vector3.Lerp(minReferencePosition, maxReferencePosition, currentProgress);
        Vector3 leftUp = referencePosition - Vector3.right * width / 2f + Vector3.forward * height / 2f;
        Vector3 rightUp = referencePosition + Vector3.right * width / 2f + Vector3.forward * height / 2f;
        Vector3 rightDown = referencePosition + Vector3.right * width / 2f - Vector3.forward * height / 2f;
        Vector3 leftDown = referencePosition - Vector3.right * width / 2f - Vector3.forward * height / 2f;
        // Edges run top, right, bottom, left, each starting where the previous one ends, so
        // together they close the loop.
        segments[0].ChangePoints(leftUp, rightUp);
        segments[1].ChangePoints(rightUp, rightDown);
        segments[2].ChangePoints(rightDown, leftDown);
        segments[3].ChangePoints(leftDown, leftUp);

        LinkSegments(segments);

        return segments;
    }

    public void SetProgress(float _progress)
    {
        // No clamping happens here; values outside 0..1 are clamped only where the Lerps read
        // them.
        if(_progress != currentProgress)
        {
            currentProgress = _progress;
        }
    }

    private void OnDrawGizmos()
    {
        float tempWith = Mathf.Lerp(minWidth, maxWidth, currentProgress);
        float tempHeight = Mathf.Lerp(minHeight, maxHeight, currentProgress);
        Vector3 center = Vector3.Lerp(minReferencePosition, maxReferencePosition, currentProgress);
        // Fills the current rectangle in translucent red, outlines the min and max rectangles, and
        // marks BoundsCenter with a red sphere.
        Gizmos.color = new Color(1, 0, 0, 0.3f);
        Gizmos.DrawCube(center, new Vector3(tempWith, 0, tempHeight));
        Gizmos.color = Color.white;

        // wire representation
        Gizmos.DrawWireCube(minReferencePosition, new Vector3(minWidth, 0, minHeight));
        Gizmos.DrawWireCube(maxReferencePosition, new Vector3(maxWidth, 0, maxHeight));
        
        // draw bounds center
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(BoundsCenter, 1f);
    }
}
