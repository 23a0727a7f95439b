/*
 * Builds a fixed, axis-aligned rectangle of four linked boundary segments on the XZ plane around
 * referencePosition, and shows it as a translucent quad in the editor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public partial class RectCameraBounds : AbstractCameraBounds
{
    public RectCameraBounds() : base() {}

    public override List<BoundsSegment> GetBoundsSegments()
    {
        // A fresh list is made on each call, with corners half the width and half the height from
        // the centre and edges running top, right, bottom, left.
        List<BoundsSegment> result = new List<BoundsSegment>();
        Vector3 leftUp = referencePosition - Vector3.right * width / 2f + Vector3.forward * height / 2f;
        Vector3 rightUp = referencePosition + Vector3.right * width / 2f + Vector3.forward * height / 2f;
        Vector3 rightDown = referencePosition + Vector3.right * width / 2f - Vector3.forward * height / 2f;
        Vector3 leftDown = referencePosition - Vector3.right * width / 2f - Vector3.forward * height / 2f;
        result.Add(new BoundsSegment(leftUp, rightUp));
        result.Add(new BoundsSegment(rightUp, rightDown));
        result.Add(new BoundsSegment(rightDown, leftDown));
        result.Add(new BoundsSegment(leftDown, leftUp));

        LinkSegments(result);

        return result;
    }

    private void OnDrawGizmos()
    {
        // The quad is drawn only outside play mode.
        if (!Application.isPlaying)
        {
            Gizmos.color = new Color(1, 0, 0, 0.3f);
            Gizmos.DrawCube(referencePosition, new Vector3(width, 0, height));
        }
    }
}
