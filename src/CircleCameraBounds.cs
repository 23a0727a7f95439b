/*
 * Builds a polygon of `sides` segments that approximates a circle of `radius` around `center` in
 * the x-z plane, then links the segments so the base class gets neighbours and BoundsCenter; the
 * gizmo pass draws the same ring.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class to handle circle camera bounds.
/// </summary>
public partial class CircleCameraBounds : AbstractCameraBounds
{
	/// <summary>
	/// Gets the segments that approximate the circle bounds.
	/// </summary>
	/// <returns>The linked bounds segments.</returns>
	public override List<BoundsSegment> GetBoundsSegments()
	{
		var returnList = new List<BoundsSegment>();
		// For example, sides 4 gives PI/2, so the points fall at 0, 90, 180 and 270 degrees.
		var angle = (Mathf.PI * 2f) / sides;
		var val = 0f;

		while (val < Mathf.PI * 2f)
		{
			var cos1 = radius * Mathf.Cos(val);
			var sin1 = radius * Mathf.Sin(val);
			var myPos = center + new Vector3(cos1, 0f, sin1);

			var cos2 = radius * Mathf.Cos(val + angle);
			var sin2 = radius * Mathf.Sin(val + angle);
			
			var targetPos = center + new Vector3(cos2, 0f, sin2);
			
			// Each segment is stored from the later angle back to the earlier one.
			returnList.Add(new BoundsSegment(targetPos, myPos));

			val += angle;
		}

		// This sets Next, Previous and BoundsCenter, which PlaceCameraInsideShape relies on.
		LinkSegments(returnList);

		return returnList;
	}

	private void OnDrawGizmos()
	{
		// The ring is drawn only in edit mode.
		if (!Application.isPlaying)
		{
			Gizmos.color = new Color(1f, 0f, 0f, 0.3f);

			var angle = (Mathf.PI * 2f) / sides;

			var val = 0f;

			while (val < Mathf.PI * 2f)
			{
				var cos1 = radius * Mathf.Cos(val);
				var sin1 = radius * Mathf.Sin(val);
				var segmentA = center + new Vector3(cos1, 0f, sin1);

				var cos2 = radius * Mathf.Cos(val + angle);
				var sin2 = radius * Mathf.Sin(val + angle);
				var segmentB = center + new Vector3(cos2, 0f, sin2);
				
				Gizmos.DrawLine(segmentA, segmentB);

				val += angle;
			}
		}
	}
}
