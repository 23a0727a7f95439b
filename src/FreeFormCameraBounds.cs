/*
 * Turns an ordered ring of transforms into a closed polygon of boundary segments, each with a
 * horizontal tangent, and draws the same ring as gizmo lines. GetBoundsSegments builds a new list
 * on every call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public partial class FreeFormCameraBounds : AbstractCameraBounds
{
    public FreeFormCameraBounds() : base() {}

    public override List<BoundsSegment> GetBoundsSegments()
    {
        List<BoundsSegment> result = new List<BoundsSegment>();

        for (int i = 0; i < boundTransforms.Length; i++)
        {
            // n wraps to 0 for the last transform, so the final segment closes the ring; one
            // transform gives a segment from the point to itself, and an empty array gives an
            // empty list.
            int n = 0;
            if (i != boundTransforms.Length - 1)
                n = i + 1;

            BoundsSegment bs = new BoundsSegment(boundTransforms[i].position, boundTransforms[n].position);

            Vector3 boundDirectionNormalized = Vector3.Cross(Vector3.up, bs.Direction);
            Vector3 previousBoundDirectionNormalized = Vector3.zero;
            Vector3 combinedTangent = boundDirectionNormalized;
            // Crossing up with the direction gives a horizontal perpendicular; from the second
            // segment on it is averaged with the previous segment's, while the first segment keeps
            // only its own.
            if (i > 0)
            {
                previousBoundDirectionNormalized = Vector3.Cross(Vector3.up, result[i - 1].Direction);
                combinedTangent += previousBoundDirectionNormalized;
                combinedTangent /= 2;
            }

            bs.tangent = combinedTangent;

            result.Add(bs);
        }
        
        LinkSegments(result);
        
        return result;
    }

    private void OnDrawGizmos()
    {
        for (int i = 0; i < boundTransforms.Length; i++)
        {
            Vector3 a;
            Vector3 b;
            if(i == boundTransforms.Length - 1)
            {
                a = boundTransforms[i].position;
                b = boundTransforms[0].position;
            }
            else
            {
                a = boundTransforms[i].position;
                b = boundTransforms[i + 1].position;
            }
            // supposed to be a lin segment
            Gizmos.DrawLine(a, b);
        }
    }
}
