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

	/// <summary>
	/// Snapping waits until 0.25 s after the mouse or touch is released, so it never fights a drag
	/// in progress.
	/// </summary>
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
		if (index >= 0 && index < this.snappingPoints.Length)
		{
			this.content.anchoredPosition = new Vector2(this.snappingPoints[index], this.content.anchoredPosition.y);
		}
	}

	private void AutoSnap()
	{
		int num = 0;
		float num2 = 0f;
		float num3 = 3.40282347E+38f;
		float x = this.content.anchoredPosition.x;
		// With no snapping points, the target stays at 0 and the index stays at 0.
		for (int i = 0; i < this.snappingPoints.Length; i++)
		{
			float num4 = Mathf.Abs(x - this.snappingPoints[i]);
			if (num4 < num3)
			{
				num = i;
				num3 = num4;
				num2 = this.snappingPoints[i];
			}
		}
		// Acts as a damped spring on the x velocity: velocity += (target - x) * springConstant -
		// velocity * damping. Example: x=100, target=0, k=0.1, damping=0.2, v=0 gives v=-10. The y
		// velocity is always zeroed.
		this.scrollRect.velocity = new Vector2(this.scrollRect.velocity.x + (num2 - x) * this.springConstant - this.scrollRect.velocity.x * this.damping, 0f);
		if (this.lastIndex != num)
		{
			this.lastIndex = num;
			if (this.hasRootWindow)
			{
				this.rootWindow.OnScrollChangeIndex(num);
			}
		}
	}

	/// <summary>
	/// During a drag only the reported index is updated. The velocity is left to the drag itself.
	/// </summary>
	public void OnDrag(PointerEventData eventData)
	{
		int num = 0;
		float x = this.content.anchoredPosition.x;
		float num2 = 3.40282347E+38f;
		for (int i = 0; i < this.snappingPoints.Length; i++)
		{
			float num3 = Mathf.Abs(x - this.snappingPoints[i]);
			if (num3 < num2)
			{
				num = i;
				num2 = num3;
			}
		}
		if (this.lastIndex != num)
		{
			this.lastIndex = num;
			if (this.hasRootWindow)
			{
			this.rootWindow.OnScrollChangeIndex(num);
			}
		}
	}
}
