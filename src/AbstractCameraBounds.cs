using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base class to handle the camera bounds.
/// </summary>
public abstract partial class AbstractCameraBounds : MonoBehaviour
{
	/// <summary>
	/// Center of the camera bounds.
	/// </summary>
	public Vector3 BoundsCenter { get; private set; }

	/// <summary>
	/// The segments of the bounds' outline.
	/// </summary>
	public abstract List<BoundsSegment> GetBoundsSegments();
	
	/// <summary>
	/// Class for handling a line.
	/// </summary>
	public partial class BoundsSegment
	{
		public BoundsSegment(Vector3 _a, Vector3 _b)
		{
			ChangePoints(_a, _b);
		}

		/// <summary>
		/// The direction of the line.
		/// </summary>
		public Vector3 Direction { get; set; }
		
		/// <summary>
		/// Next segment.
		/// </summary>
		public BoundsSegment Next { get; set; }
		
		/// <summary>
		/// Previous segment.
		/// </summary>
		public BoundsSegment Previous { get; set; }
		
		/// <summary>
		/// Changes the points of the bounds segment.
		/// </summary>
		/// <param name="_a">Point a.</param>
		/// <param name="_b">Point b.</param>
		public void ChangePoints(Vector3 _a, Vector3 _b)
		{
			pointA = _a;
			pointB = _b;

			// Direction is end minus start and is not normalised, so its length is the segment
			// length: (0,0,0) to (3,0,4) gives (3,0,4), length 5.
			Direction = pointB - pointA;
		}

		/// <summary>
		/// Gets the distance from a point to the line.
		/// </summary>
		/// <returns>The distance from point.</returns>
		/// <param name="_point">Point.</param>
		public float DistanceFromPoint(Vector3 _point)
		{
			var rhs = _point - pointA;
			var cross = Vector3.Cross(Direction, rhs);
			return cross.magnitude / Direction.magnitude;
		}

		/// <summary>
		/// Gets the intersection with a point and this segment.
		/// </summary>
		/// <returns>The point.</returns>
		/// <param name="_point">Point.</param>
		public Vector3 IntersectionPoint(Vector3 _point)
		{
			// The point is moved to the segment's height so any vertical offset does not affect
			// the projection.
			_point.y = pointA.y;

			var vectorD = Vector3.Dot(Direction, _point - pointA) / Direction.sqrMagnitude;
			return pointA + Direction * vectorD;
		}
		
		/// <summary>
		/// Gets the intersection between a line and this segmen.
		/// </summary>
		/// <returns><c>true</c>, if the intersection exits, <c>false</c> otherwise.</returns>
		/// <param name="intersection">Intersection.</param>
		/// <param name="linePoint2">Line point.</param>
		/// <param name="lineVec2">Line vector.</param>
		public bool LineLineIntersection(out Vector3 intersection, Vector3 linePoint2, Vector3 lineVec2)
		{
			Vector3 linePoint1 = pointA;
			Vector3 lineVec1 = Direction;

			linePoint2.y = 0f;

			var pointOffset = linePoint2 - linePoint1;

			var directionsCross = Vector3.Cross(lineVec1, lineVec2);
			var offsetCross = Vector3.Cross(pointOffset, lineVec2);

			var tripleProduct = Vector3.Dot(pointOffset, directionsCross);

			// A near-zero triple product means the two lines lie in one plane; lines that are not
			// in one plane have no crossing.
			if (tripleProduct < 0.00001f && tripleProduct > -0.00001f)
			{
				// segmentPosition is the position along this segment, so 0 to 1 keeps the hit between pointA
				// and pointB, ends included.
				var segmentPosition = Vector3.Dot(offsetCross, directionsCross) / directionsCross.sqrMagnitude;

				if (segmentPosition >= 0f && segmentPosition <= 1f)
				{
					intersection = linePoint1 + lineVec1 * segmentPosition;
					return true;
				}
			}

			intersection = Vector3.zero;
			return false;
		}
	}

	/// <summary>
	/// Gets the intersection between two segments.
	/// </summary>
	/// <returns><c>true</c>, if the intersection exits, <c>false</c> otherwise.</returns>
	/// <param name="p1">Segment 1 start.</param>
	/// <param name="p2">Segment 1 end.</param>
	/// <param name="p3">Segment 2 start.</param>
	/// <param name="p4">Segment 2 end.</param>
	/// <param name="intersection">Intersection.</param>
	public bool SegmentIntersection(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, ref Vector2 intersection)
	{
		float f7;
		float f8;

		var f1 = p2.x - p1.x;
		var f2 = p3.x - p4.x;
		float f3;
		float f4;
		var f5 = p2.y - p1.y;
		var f6 = p3.y - p4.y;

		// Quick reject: the x ranges, then the y ranges, of the two segments must overlap before
		// the products are computed.
		if (f1 < 0f)
		{
			f3 = p1.x;
			f4 = p2.x;
		}
		else
		{
			f4 = p1.x;
			f3 = p2.x;
		}

		if (f2 > 0)
		{
			if (f3 < p4.x || p3.x < f4)
			{
				return false;
			}
		}
		else if (f3 < p3.x || p4.x < f4)
		{
			return false;
		}

		if (f5 < 0.0f)
		{
			f7 = p1.y;
			f8 = p2.y;
		}
		else
		{
			f7 = p2.y;
			f8 = p1.y;
		}

		if (f6 > 0.0f)
		{
			if (f7 < p4.y || p3.y < f8)
			{
				return false;
			}
		}
		else if (f7 < p3.y || p4.y < f8)
		{
			return false;
		}

		var f01 = p1.x - p3.x;
		var f02 = p1.y - p3.y;
		var f03 = f6 * f01 - f2 * f02;
		// f04 is the shared denominator and is zero for parallel segments; f03 and f13 are the two
		// position numerators, compared against it so that no division is needed.
		var f04 = f5 * f2 - f1 * f6;

		if (f04 > 0f)
		{
			if (f03 < 0f || f03 > f04)
			{
				return false;
			}
		}
		else if (f03 > 0f || f03 < f04)
		{
			return false;
		}

		var f13 = f1 * f02 - f5 * f01;

		if (f04 > 0f)
		{
			if (f13 < 0f || f13 > f04)
			{
				return false;
			}
		}
		else
		{
			if (f13 > 0f)
			{
				return false;
			}
			else if (f13 < f04)
			{
				return false;
			}
		}

		// Parallel or collinear segments yield no point, and this also keeps the division below
		// from being by zero.
		if (f04 == 0f)
		{
			return false;
		}

		// Example: (0,0)-(2,2) against (0,2)-(2,0) gives f03 = -4 and f04 = -8, so the result is
		// (0,0) + 0.5 * (2,2) = (1,1).
		intersection.x = p1.x + (f03 * f1) / f04;
		intersection.y = p1.y + (f03 * f5) / f04;

		return true;
	}

	/// <summary>
	/// Calculates the relationship between the segments.
	/// </summary>
	/// <param name="_segments">Camera bounds segments.</param>
	protected void LinkSegments(List<BoundsSegment> _segments)
	{
		Vector3 centerSum = Vector3.zero;

		// Links the segments into a ring, first to last. This needs at least two segments, because
		// the first one reads index 1.
		for (var i = 0; i < _segments.Count; i++)
		{
			var segment = _segments[i];

			if (i == 0)
			{
				segment.Previous = _segments[_segments.Count - 1];
				segment.Next = _segments[i + 1];
			}
			else if (i == _segments.Count - 1)
			{
				segment.Previous = _segments[i - 1];
				segment.Next = _segments[0];
			}
			else
			{
				segment.Previous = _segments[i - 1];
				segment.Next = _segments[i + 1];
			}

			centerSum += (segment.pointA + segment.pointB) / 2f;
		}

		// The mean of the segment midpoints; for a square of side 2 at the origin, (±1,0) and
		// (0,±1) average to the origin.
		BoundsCenter = centerSum / _segments.Count;
	}
	
	/// <summary>
	/// Puts the game object inside the camera bounds.
	/// </summary>
	public void PlaceCameraInsideShape()
	{
		var s = GetBoundsSegments();

		// A null or empty outline leaves the camera where it is.
		if (s != null && s.Count > 0)
		{
			var myPosition = transform.position;
			myPosition.y = BoundsCenter.y;

			var returnPoint = (Vector2) transform.position;

			var closestDistance = float.MaxValue;
			var changed = false;

			for (int i = 0; i < s.Count; i++)
			{
				var segment = s[i];
				var intersection = Vector2.zero;

				// A camera inside a convex outline meets no segment on its way to the centre, so
				// it is not moved.
				if (SegmentIntersection(new Vector2(myPosition.x, myPosition.z),
					new Vector2(BoundsCenter.x, BoundsCenter.z),
					new Vector2(segment.pointA.x, segment.pointA.z),
					new Vector2(segment.pointB.x, segment.pointB.z),
					ref intersection))
				{
					var dist = Vector2.Distance(new Vector2(myPosition.x, myPosition.z), intersection);

					if (dist < closestDistance)
					{
						closestDistance = dist;
						returnPoint = intersection;
						changed = true;
					}
				}
			}

			if (changed)
			{
				// Only x and z change; the camera keeps its own height.
				transform.position = new Vector3(returnPoint.x, transform.position.y, returnPoint.y);
			}
		}
	}
}
