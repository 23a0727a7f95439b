/*
 * Pulls the ScrollRect's content horizontally toward the nearest of several x positions once touch
 * input stops. It reports index changes to an IScrollIndex parent if one exists. LateUpdate
 * records when the primary button was last held. From 0.25 s after release, AutoSnap adjusts the
 * scroll velocity every frame. OnDrag only tracks the nearest index. Both share lastIndex, so the
 * parent hears about each change once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public partial class UIScrollRectSnap : MonoBehaviour, IDragHandler, IEventSystemHandler
{
	private void Start()
	{
		this.scrollRect = base.GetComponent<ScrollRect>();
		this.rootWindow = base.GetComponentInParent<IScrollIndex>();
		this.hasRootWindow = (this.rootWindow != null);
	}

	private void LateUpdate()
	{
		if (Input.GetMouseButton(0))
		{
			this.lastScreenTouch = Time.unscaledTime;
		}
		else if (Time.unscaledTime - this.lastScreenTouch > 0.25f)
		{
			this.AutoSnap();
		}
	}

	public void SnapToIndex(int index)
	{
		// Out-of-range indices are ignored, and the jump sets the position directly.
		if (index >= 0 && index < this.snappingPoints.Length)
		{
			this.content.anchoredPosition = new Vector2(this.snappingPoints[index], this.content.anchoredPosition.y);
		}
	}

	private void AutoSnap()
	{
		int nearestIndex = 0;
		float target = 0f;
		float nearestDistance = float.MaxValue;
		float x = this.content.anchoredPosition.x;
		for (int i = 0; i < this.snappingPoints.Length; i++)
		{
			float distance = Mathf.Abs(x - this.snappingPoints[i]);
			if (distance < nearestDistance)
			{
				nearestIndex = i;
				nearestDistance = distance;
				target = this.snappingPoints[i];
			}
		}
		// Spring step: velocity + (target − x)·springConstant − velocity·damping. For example, x
		// 120, target 100, springConstant 0.1, damping 0.2 and velocity 50 give 50 − 2 − 10 = 38.
		// Vertical velocity is zeroed.
		this.scrollRect.velocity = new Vector2(this.scrollRect.velocity.x + (target - x) * this.springConstant - this.scrollRect.velocity.x * this.damping, 0f);
		if (this.lastIndex != nearestIndex)
		{
			this.lastIndex = nearestIndex;
			if (this.hasRootWindow)
			{
				this.rootWindow.OnScrollChangeIndex(nearestIndex);
			}
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		int nearestIndex = 0;
		float x = this.content.anchoredPosition.x;
		float nearestDistance = float.MaxValue;
		for (int i = 0; i < this.snappingPoints.Length; i++)
		{
			float distance = Mathf.Abs(x - this.snappingPoints[i]);
			if (distance < nearestDistance)
			{
				nearestIndex = i;
				nearestDistance = distance;
			}
		}
		if (this.lastIndex != nearestIndex)
		{
			this.lastIndex = nearestIndex;
			if (this.hasRootWindow)
			{
			this.rootWindow.OnScrollChangeIndex(nearestIndex);
			}
		}
	}
}
