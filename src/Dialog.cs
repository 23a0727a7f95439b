/*
 * Places a dialog box, with its pointer arrow, next to a point on screen. SetPosition turns the
 * point into viewport coordinates and picks a side, either the one it is given or one from
 * CalculatePointerPosition. It then anchors the pointer on that side of the box and anchors the
 * box at the point. SetFollowTransform stores a target, and Update re-applies it through
 * SetPosition every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class Dialog : MonoBehaviour
{
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void Update()
	{
		// Following happens only while this flag is set, which SetFollowTransform does.
		if (!followTransform)
		{
			return;
		}

		// Unity's null check is also true for a destroyed object, so a destroyed target hides the
		// dialog instead of throwing.
		if (transformToFollow != null)
		{
			SetPosition(transformToFollow.position, true, offsetFollowDistance, dialogPosition);
		}
		else
		{
			base.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Only stores settings; nothing moves until the next Update. With the default AUTO, the side
	/// is chosen again each frame as the target moves.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void SetFollowTransform(Transform _transform, float _offsetDistance, Dialog.DialogPosition _dialogPosition = Dialog.DialogPosition.AUTO)
	{
		offsetFollowDistance = _offsetDistance;
		transformToFollow = _transform;
		followTransform = true;
		dialogPosition = _dialogPosition;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void SetPosition(Vector3 _position, bool _isWorldPosition, float _offsetDistance, Dialog.DialogPosition _forcedPosition)
	{
		Dialog.DialogPosition position = _forcedPosition;

		// World points are projected into viewport space, which runs 0 to 1 across the screen,
		// using the render-target camera when one exists. A non-world _position must already be in
		// viewport units.
		if (_isWorldPosition)
		{
			if (ScreenResolutionChanger.RtCamera != null)
			{
				_position = ScreenResolutionChanger.RtCamera.WorldToViewportPoint(_position);
			}
			else
			{
				_position = UnityEngine.Camera.main.WorldToViewportPoint(_position);
			}
		}

		if (position == Dialog.DialogPosition.AUTO)
		{
			position = CalculatePointerPosition(_position);
		}

		Vector2 anchor = default(UnityEngine.Vector2);
		// Each case anchors the pointer at a corner or edge midpoint of the box, and the box pivot
		// below reuses that anchor. For UPPER_RIGHT, the anchor (0,0) is the bottom-left corner:
		// the pointer sits half its scaled width plus the correction along the bottom edge.
		switch (position)
		{
		case Dialog.DialogPosition.UPPER_RIGHT:
			anchor = new Vector2(0f, 0f);
			pointer.rectTransform.anchorMax = anchor;
			pointer.rectTransform.anchorMin = anchor;
			pointer.rectTransform.anchoredPosition = new Vector2(pointer.rectTransform.sizeDelta.x * pointer.rectTransform.localScale.x / 2f + arrowOffsetCorrection.x, arrowOffsetCorrection.y);
			pointer.rectTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -45f));
			break;
		case Dialog.DialogPosition.DOWN:
			anchor = new Vector2(0.5f, 1f);
			pointer.rectTransform.anchorMax = anchor;
			pointer.rectTransform.anchorMin = anchor;
			pointer.rectTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 135f));
			pointer.rectTransform.anchoredPosition = new Vector2(0f, -arrowOffsetCorrection.y);
			break;
		case Dialog.DialogPosition.LEFT:
			anchor = new Vector2(1f, 0.5f);
			pointer.rectTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 45f));
			pointer.rectTransform.anchorMax = anchor;
			pointer.rectTransform.anchorMin = anchor;
			pointer.rectTransform.anchoredPosition = new Vector2(-arrowOffsetCorrection.x, 0f);
			break;
		case Dialog.DialogPosition.UPPER_LEFT:
			anchor = new Vector2(1f, 0f);
			pointer.rectTransform.anchorMax = anchor;
			pointer.rectTransform.anchorMin = anchor;
			pointer.rectTransform.anchoredPosition = new Vector2(-pointer.rectTransform.sizeDelta.x * pointer.rectTransform.localScale.x / 2f - arrowOffsetCorrection.x, arrowOffsetCorrection.y);
			pointer.rectTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -45f));
			break;
		case Dialog.DialogPosition.RIGHT:
			anchor = new Vector2(0f, 0.5f);
			pointer.rectTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -135f));
			pointer.rectTransform.anchorMax = anchor;
			pointer.rectTransform.anchorMin = anchor;
			pointer.rectTransform.anchoredPosition = new Vector2(arrowOffsetCorrection.x, 0f);
			break;
		case Dialog.DialogPosition.LOWER_LEFT:
			anchor = new Vector2(1f, 1f);
			pointer.rectTransform.anchorMax = anchor;
			pointer.rectTransform.anchorMin = anchor;
			pointer.rectTransform.anchoredPosition = new Vector2(-(pointer.rectTransform.sizeDelta.x * pointer.rectTransform.localScale.x) / 2f - arrowOffsetCorrection.x, -arrowOffsetCorrection.y);
			pointer.rectTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 135f));
			break;
		case Dialog.DialogPosition.LOWER_RIGHT:
			anchor = new Vector2(0f, 1f);
			pointer.rectTransform.anchorMax = anchor;
			pointer.rectTransform.anchorMin = anchor;
			pointer.rectTransform.anchoredPosition = new Vector2(pointer.rectTransform.sizeDelta.x * pointer.rectTransform.localScale.x / 2f + arrowOffsetCorrection.x, -arrowOffsetCorrection.y);
			pointer.rectTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 135f));
			break;
		case Dialog.DialogPosition.UP:
			anchor = new Vector2(0.5f, 0f);
			pointer.rectTransform.anchorMax = anchor;
			pointer.rectTransform.anchorMin = anchor;
			pointer.rectTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -45f));
			pointer.rectTransform.anchoredPosition = new Vector2(0f, arrowOffsetCorrection.y);
			break;
		}

		// The box pivots at the pointer's anchor, and is then pushed away from the target by the
		// offset distance. Example: anchor=(0,0), offset 40 gives (40,40), up and to the right.
		backgroundParent.rectTransform.pivot = anchor;
		backgroundParent.rectTransform.anchoredPosition = new Vector2(-(anchor.x - 0.5f) * 2f * _offsetDistance, -(anchor.y - 0.5f) * 2f * _offsetDistance);
		// Setting min and max to the same viewport point pins the box to that fraction of its
		// parent's rect.
		backgroundParent.rectTransform.anchorMin = new Vector2(_position.x, _position.y);
		backgroundParent.rectTransform.anchorMax = new Vector2(_position.x, _position.y);
	}

	/// <summary>
	/// Chooses the side from the point's offset from screen centre. A point near the centre gives
	/// UP, and a point near a diagonal gives a corner. Otherwise the larger offset picks the side.
	/// The box goes opposite the point, so a point in the lower-right quarter gets UPPER_LEFT.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private Dialog.DialogPosition CalculatePointerPosition(Vector3 _viewport)
	{
		// Measures how far the point lies from a screen diagonal. For (0.8, 0.3), the offsets are
		// 0.3 and 0.2, which gives 0.1.
		float diagonalDistance = Mathf.Abs(Mathf.Abs(_viewport.x - 0.5f) - Mathf.Abs(_viewport.y - 0.5f));

		if (Mathf.Abs(_viewport.x - 0.5f) < DialogManager.centerTolerancePercentage && Mathf.Abs(_viewport.y - 0.5f) < DialogManager.centerTolerancePercentage)
		{
			return Dialog.DialogPosition.UP;
		}

		if (diagonalDistance < DialogManager.diagonalThreshold)
		{
			// Viewport y grows upward, so a point in the lower half (y below 0.5) gets a box above
			// it.
			if (_viewport.x > 0.5f)
			{
				if (_viewport.y < 0.5f)
				{
					return Dialog.DialogPosition.UPPER_LEFT;
				}
				return Dialog.DialogPosition.LOWER_LEFT;
			}
			if (_viewport.y < 0.5f)
			{
				return Dialog.DialogPosition.UPPER_RIGHT;
			}
			return Dialog.DialogPosition.LOWER_RIGHT;
		}

		// Away from the diagonals the larger offset wins. For (0.9, 0.45), the offsets are 0.4 and
		// 0.05, so LEFT is returned, provided their difference of 0.35 is not below
		// diagonalThreshold.
		if (Mathf.Abs(_viewport.x - 0.5f) > Mathf.Abs(_viewport.y - 0.5f))
		{
			if (_viewport.x > 0.5f)
			{
				return Dialog.DialogPosition.LEFT;
			}
			return Dialog.DialogPosition.RIGHT;
		}

		if (_viewport.y < 0.5f)
		{
			return Dialog.DialogPosition.UP;
		}
		return Dialog.DialogPosition.DOWN;
	}

	/************************
	* API
	************************/

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void Close()
	{
		// Close leaves the follow target and flag set, so reactivating the dialog resumes
		// following.
		base.gameObject.SetActive(false);
	}
}
