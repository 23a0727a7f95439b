/*
 * Places a tooltip rect next to a target RectTransform and keeps it inside the visible screen
 * area. Initialize must run first: it takes the HUD camera, RectTransform and CanvasGroup, and
 * turns the static screen margins into world-space camera corners. Show activates the object and
 * starts ShowCoroutine. That coroutine places the tooltip at the target plus an offset, sets the
 * pivot for the requested position and waits one frame. It then builds a correction vector that
 * moves the tooltip off the target and back inside the camera corners, flipping the pivot when an
 * edge is crossed. Hide deactivates it and raises OnHide.
 */
using UnityEngine;
using System;
using System.Collections;
using DG.Tweening;

public partial class Tooltip : MonoBehaviour
{
	/// <summary>
	/// Raised at the end of every Hide call, after the object has been deactivated.
	/// </summary>
	public event Action OnHide;
	
	public CanvasGroup CanvasGroup           { get; private set; }
	/// <summary>
	/// The correction vector subtracted from the position by the last completed ShowCoroutine; zero
	/// when no overlap or edge adjustment was needed.
	/// </summary>
	public Vector3     Offset                { get; private set; }
	/// <summary>
	/// Set true as soon as Show is called, before placement finishes, and false only by Hide.
	/// </summary>
	public bool        IsAlreadyOpened        { get; private set; } 
	/// <summary>
	/// Screen-pixel insets shared by every tooltip; UpdateCameraCorners takes them off the screen
	/// edges, so a change only applies at the next Initialize.
	/// </summary>
	public static float LeftMargin            { get; set; }
	public static float RigthMargin           { get; set; }
	public static float TopMargin             { get; set; }
	public static float BottomhMargin         { get; set; }
    //---------------------------------------------------------------------
	public void Initialize(Canvas _canvas)
	{
		// hudCamera is reset on every call; when it ends up null, UpdateCameraCorners tries a HUD
		// canvas camera instead.
		if(_canvas != null)
		{
			hudCamera = _canvas.worldCamera;
		}
		else
		{
			hudCamera = null;
		}

		myRectTransform = GetComponent<RectTransform>();		
		// The canvas is used here only when one was passed; the camera fallback only
		// covers the camera.
		if(_canvas != null)
			myRectTransform.SetParent(_canvas.transform);
		// SetParent keeps world scale by default, so localScale is set back to one after
		// reparenting to keep the tooltip's own size.
		myRectTransform.localScale = Vector3.one;

		CanvasGroup = GetComponent<CanvasGroup>();

		// The camera corners are computed only here, so later changes to screen size or margins
		// need another Initialize.
		UpdateCameraCorners();
	}
	//---------------------------------------------------------------------
	public virtual Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, Action _doAnimation = null)
	{
		IsAlreadyOpened = true;

		bool hasToActive = false;

		// Coroutines cannot start on an inactive object, so the object is activated first and the
		// flag lets the start go ahead.
		if(!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
			hasToActive = true;
		}

		if(gameObject.activeInHierarchy || hasToActive)
			StartCoroutine(ShowCoroutine(_target, _offset, _toolTipPosition, _doAnimation));
			
		// Returns itself so callers can chain calls on the shown tooltip.
		return this;
	}
	//---------------------------------------------------------------------
	public virtual IEnumerator ShowCoroutine(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, Action _doAnimation)
	{
		if(gameObject != null)
		{
			// A null target ends the coroutine without placing, revealing or activating anything.
			if(_target != null)
			{
				// Nearly transparent while the tooltip waits a frame, so the unadjusted position
				// is not seen.
				CanvasGroup.alpha = 0.01f;

				myRectTransform.position = _target.position + new Vector3(_offset.x, _offset.y);

				ChangePivot(_toolTipPosition);

				WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();

				// Waiting for the end of the frame lets layout size the rect before its corners
				// are read.
				yield return waitForEndOfFrame;

				CanvasGroup.alpha = 1f;

				// GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so index 0
				// is the minimum corner and index 2 the maximum in every check below.
				Vector3[] corners = new Vector3[4];
				myRectTransform.GetWorldCorners(corners);

				Vector3[] targetCorners = new Vector3[4];
				_target.GetWorldCorners(targetCorners);

				if(_doAnimation != null)
				{
					_doAnimation();
				}

				// Collects the total to subtract from the position, so positive values move the
				// tooltip left or down.
				Vector3 correctionPosition = Vector3.zero;
		
				// Together with the next check, this is a rectangle overlap test: both edges on
				// each axis must cross the target's.
				if(corners[0].x < targetCorners[2].x && corners[2].x > targetCorners[0].x && corners[0].y < targetCorners[2].y)
				{
					if(corners[2].y > targetCorners[0].y)
					{
						if(_toolTipPosition == ToolTipManager.TOOLTIP_POSITION.BottomCenter || _toolTipPosition == ToolTipManager.TOOLTIP_POSITION.BottomLeft || _toolTipPosition == ToolTipManager.TOOLTIP_POSITION.BottomRight)
						{
							// For a bottom-pivot row, a tooltip bottom at 5 and a target top at 8
							// give -3; subtracting it raises the tooltip 3 units so its bottom
							// meets the target's top.
							correctionPosition.y += (corners[0].y - targetCorners[2].y);
						}
						else
						if(_toolTipPosition == ToolTipManager.TOOLTIP_POSITION.UpperCenter || _toolTipPosition == ToolTipManager.TOOLTIP_POSITION.UpperLeft || _toolTipPosition == ToolTipManager.TOOLTIP_POSITION.UpperRight)
						{
							correctionPosition.y += (corners[2].y - targetCorners[0].y);
						}

						if(_toolTipPosition == ToolTipManager.TOOLTIP_POSITION.BottomLeft || _toolTipPosition == ToolTipManager.TOOLTIP_POSITION.UpperLeft || _toolTipPosition == ToolTipManager.TOOLTIP_POSITION.MiddleLeft)
						{
							// Left-pivot positions get a negative difference that pushes the
							// tooltip right to the target's right edge; right-pivot positions
							// below are pushed left to the target's left edge.
							correctionPosition.x += (corners[0].x - targetCorners[2].x);
						}
						else
						if(_toolTipPosition == ToolTipManager.TOOLTIP_POSITION.BottomRight || _toolTipPosition == ToolTipManager.TOOLTIP_POSITION.UpperRight || _toolTipPosition == ToolTipManager.TOOLTIP_POSITION.MiddleRight)
						{
							correctionPosition.x += (corners[2].x - targetCorners[0].x);
						}
					}
				}

				// Left edge past the camera: right-pivot positions flip to extend rightward and
				// move right by the target's width plus |offset.x|; other positions are shifted
				// inward.
				if((corners[0].x - correctionPosition.x) < cameraBottomLeftCorner.x)
				{
					if(_toolTipPosition == ToolTipManager.TOOLTIP_POSITION.MiddleRight || _toolTipPosition == ToolTipManager.TOOLTIP_POSITION.UpperRight || _toolTipPosition == ToolTipManager.TOOLTIP_POSITION.BottomRight)
					{
						ChangePivotHorizontalOverFlow(_toolTipPosition);
						correctionPosition.x -= ( (targetCorners[2].x - targetCorners[0].x) + Mathf.Abs(_offset.x));
					}
					else
					{
						// With no earlier correction, a left edge of -12, camera left of -10 and
						// border of 0.5 give -2.5, which moves the tooltip right until its left
						// edge is at -9.5.
						correctionPosition.x += (corners[0].x - cameraBottomLeftCorner.x - cameraBorderOffset.x);
					}
				}


				// Mirror of the left case: left-pivot positions flip and move left by the target's
				// width plus |offset.x|; others pull the right edge to camera right minus
				// border.x.
				if((corners[2].x - correctionPosition.x) > cameraTopRightCorner.x)
				{
					if(_toolTipPosition == ToolTipManager.TOOLTIP_POSITION.BottomLeft || _toolTipPosition == ToolTipManager.TOOLTIP_POSITION.MiddleLeft || _toolTipPosition == ToolTipManager.TOOLTIP_POSITION.UpperLeft)
					{
						ChangePivotHorizontalOverFlow(_toolTipPosition);
						correctionPosition.x += ((targetCorners[2].x - targetCorners[0].x) + Mathf.Abs(_offset.x));
					}
					else
					{					
						correctionPosition.x += (corners[2].x - cameraTopRightCorner.x + cameraBorderOffset.x);
					}
				}

				// Bottom edge past the camera: only Center positions flip; passing true maps Upper
				// and Middle rows to bottom pivots, and the tooltip rises by the target's height
				// plus |offset.y|.
				if((corners[0].y - correctionPosition.y) < cameraBottomLeftCorner.y)
				{
					if(_toolTipPosition == ToolTipManager.TOOLTIP_POSITION.MiddleCenter || _toolTipPosition == ToolTipManager.TOOLTIP_POSITION.UpperCenter || _toolTipPosition == ToolTipManager.TOOLTIP_POSITION.BottomCenter)
					{
						ChangePivotVericalOverflow(_toolTipPosition, true);
						correctionPosition.y -= ( (targetCorners[2].y - targetCorners[0].y) + Mathf.Abs(_offset.y));
					}
					else
					{
						// Subtracting the current correction.y replaces any earlier vertical
						// shift, so the bottom edge ends exactly at camera bottom plus border.y.
						correctionPosition.y += (corners[0].y - cameraBottomLeftCorner.y - cameraBorderOffset.y - correctionPosition.y);
					}
				}
				
				// Top edge past the camera: passing false maps Bottom and Middle rows to upper
				// pivots, and Center positions move down by the target's height plus |offset.y|.
				if((corners[2].y - correctionPosition.y) > cameraTopRightCorner.y)
				{
					if(_toolTipPosition == ToolTipManager.TOOLTIP_POSITION.MiddleCenter || _toolTipPosition == ToolTipManager.TOOLTIP_POSITION.UpperCenter || _toolTipPosition == ToolTipManager.TOOLTIP_POSITION.BottomCenter)
					{
						ChangePivotVericalOverflow(_toolTipPosition, false);
						correctionPosition.y += ( (targetCorners[2].y - targetCorners[0].y) + Mathf.Abs(_offset.y));
					}
					else
					{
						// Again replaces the earlier vertical shift, leaving the top edge at
						// camera top minus border.y.
						correctionPosition.y += (corners[2].y - cameraTopRightCorner.y + cameraBorderOffset.y - correctionPosition.y);
					}
				}
				
				myRectTransform.position -= correctionPosition;
				Offset = correctionPosition;

				gameObject.SetActive(true);
			}				
		}
	}
	//---------------------------------------------------------------------
	void UpdateCameraCorners()
	{	
		// With no camera from Initialize, CityHud's canvas camera is used when its root is active;
		// otherwise MapHud's, when its root is active.
		if(hudCamera == null)
		{			
			if(CityHud.Instance != null && CityHud.Instance.transform.root.gameObject.activeSelf)
			{
				Canvas cityCanvas = CityHud.Instance.GetComponent<Canvas>();
				if(cityCanvas != null)
					hudCamera = cityCanvas.worldCamera;
			}
			else
			if(MapHud.Instance != null)
			{
				if(MapHud.Instance.transform.root.gameObject.activeSelf)
				{
					Canvas mapCanvas = MapHud.Instance.GetComponent<Canvas>();
					if(mapCanvas != null)
						hudCamera = mapCanvas.worldCamera;
				}
			}
		}

		// If no camera is found, the corners keep whatever values they already had.
		if(hudCamera != null)							
		{
			cameraBottomLeftCorner = hudCamera.ScreenToWorldPoint(new Vector3(LeftMargin, BottomhMargin, 0));
			cameraTopRightCorner = hudCamera.ScreenToWorldPoint(new Vector3(Screen.width - RigthMargin, Screen.height - TopMargin, 0));
		}
	}
	//---------------------------------------------------------------------
	void ChangePivot(ToolTipManager.TOOLTIP_POSITION _toolTipPosition)
	{
		// A position not listed below leaves the pivot at (0,0), the bottom-left corner.
		Vector2 newPivot = Vector2.zero;

		switch(_toolTipPosition)
		{
			case ToolTipManager.TOOLTIP_POSITION.BottomCenter : newPivot = new Vector2(0.5f, 0.0f);	break;
			case ToolTipManager.TOOLTIP_POSITION.BottomLeft   : newPivot = new Vector2(0.0f, 0.0f);	break;
			case ToolTipManager.TOOLTIP_POSITION.BottomRight  : newPivot = new Vector2(1.0f, 0.0f);	break;
			case ToolTipManager.TOOLTIP_POSITION.MiddleCenter : newPivot = new Vector2(0.5f, 0.5f); break;
			case ToolTipManager.TOOLTIP_POSITION.MiddleLeft   : newPivot = new Vector2(0.0f, 0.5f); break;
			case ToolTipManager.TOOLTIP_POSITION.MiddleRight  : newPivot = new Vector2(1.0f, 0.5f); break;
			case ToolTipManager.TOOLTIP_POSITION.UpperCenter  : newPivot = new Vector2(0.5f, 1.0f); break;
			case ToolTipManager.TOOLTIP_POSITION.UpperLeft    : newPivot = new Vector2(0.0f, 1.0f); break;
			case ToolTipManager.TOOLTIP_POSITION.UpperRight   : newPivot = new Vector2(1.0f, 1.0f); break;
		}

		myRectTransform.pivot = newPivot;
	}
	//---------------------------------------------------------------------
	void ChangePivotVericalOverflow(ToolTipManager.TOOLTIP_POSITION _targetTooltipPosition, bool _overflowInTop)
	{
		// True moves Upper and Middle rows to the bottom pivot of the same column; false moves
		// Bottom and Middle rows to the upper pivot; any other row keeps its pivot.
		if(_overflowInTop)
		{
			switch(_targetTooltipPosition)
			{
				case ToolTipManager.TOOLTIP_POSITION.UpperCenter  : ChangePivot(ToolTipManager.TOOLTIP_POSITION.BottomCenter); break;
				case ToolTipManager.TOOLTIP_POSITION.UpperLeft    : ChangePivot(ToolTipManager.TOOLTIP_POSITION.BottomLeft); break;
				case ToolTipManager.TOOLTIP_POSITION.UpperRight   : ChangePivot(ToolTipManager.TOOLTIP_POSITION.BottomRight); break;

				case ToolTipManager.TOOLTIP_POSITION.MiddleCenter : ChangePivot(ToolTipManager.TOOLTIP_POSITION.BottomCenter); break;
				case ToolTipManager.TOOLTIP_POSITION.MiddleLeft   : ChangePivot(ToolTipManager.TOOLTIP_POSITION.BottomLeft); break;
				case ToolTipManager.TOOLTIP_POSITION.MiddleRight  : ChangePivot(ToolTipManager.TOOLTIP_POSITION.BottomRight); break;
			}
		}
		else
		{
			switch(_targetTooltipPosition)
			{
				case ToolTipManager.TOOLTIP_POSITION.BottomCenter : ChangePivot(ToolTipManager.TOOLTIP_POSITION.UpperCenter); break;
				case ToolTipManager.TOOLTIP_POSITION.BottomLeft   : ChangePivot(ToolTipManager.TOOLTIP_POSITION.UpperLeft); 	break;
				case ToolTipManager.TOOLTIP_POSITION.BottomRight  : ChangePivot(ToolTipManager.TOOLTIP_POSITION.UpperRight); 	break;

				case ToolTipManager.TOOLTIP_POSITION.MiddleCenter : ChangePivot(ToolTipManager.TOOLTIP_POSITION.UpperCenter); break;
				case ToolTipManager.TOOLTIP_POSITION.MiddleLeft   : ChangePivot(ToolTipManager.TOOLTIP_POSITION.UpperLeft); 	break;
				case ToolTipManager.TOOLTIP_POSITION.MiddleRight  : ChangePivot(ToolTipManager.TOOLTIP_POSITION.UpperRight); 	break;
			}
		}
	}
	//---------------------------------------------------------------------
	void ChangePivotHorizontalOverFlow(ToolTipManager.TOOLTIP_POSITION _targetTooltipPosition)
	{
		// Swaps Left and Right within the same row so the rect extends to the other side of its
		// pivot point; Center positions keep their pivot.
		switch(_targetTooltipPosition)
		{
			case ToolTipManager.TOOLTIP_POSITION.UpperLeft    : ChangePivot(ToolTipManager.TOOLTIP_POSITION.UpperRight);  break;
			case ToolTipManager.TOOLTIP_POSITION.UpperCenter  : break;
			case ToolTipManager.TOOLTIP_POSITION.UpperRight   : ChangePivot(ToolTipManager.TOOLTIP_POSITION.UpperLeft);   break;

			case ToolTipManager.TOOLTIP_POSITION.MiddleRight  : ChangePivot(ToolTipManager.TOOLTIP_POSITION.MiddleLeft);  break;
			case ToolTipManager.TOOLTIP_POSITION.MiddleCenter : break;
			case ToolTipManager.TOOLTIP_POSITION.MiddleLeft   : ChangePivot(ToolTipManager.TOOLTIP_POSITION.MiddleRight); break;

			case ToolTipManager.TOOLTIP_POSITION.BottomLeft  : ChangePivot(ToolTipManager.TOOLTIP_POSITION.BottomRight);  break;
			case ToolTipManager.TOOLTIP_POSITION.BottomCenter: break;
			case ToolTipManager.TOOLTIP_POSITION.BottomRight : ChangePivot(ToolTipManager.TOOLTIP_POSITION.BottomLeft);   break;
		}
	}
	//---------------------------------------------------------------------
	public virtual void Hide(bool _withAnimation)
	{
		IsAlreadyOpened = false;

		gameObject.SetActive(false);

		// Stops any placement still waiting on its frame, so it cannot reposition the tooltip
		// after it is hidden.
		StopAllCoroutines();

		if(OnHide != null)
		{
			OnHide();
		}
	}
	//---------------------------------------------------------------------
}
