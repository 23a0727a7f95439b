using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary> Add To any Scroll rect (horizontal) </summary>
/// <remarks>
/// This script fixes current Content Object at a specified distance from center of scroll
/// </remarks>
[RequireComponent(typeof(ScrollRect))]
[RequireComponent(typeof(EventTrigger))]
public partial class ScrollWithSnap : MonoBehaviour 
{	
    #region VARIABLES    
	/// <summary> Event that occurs when index is changed </summary>
	public event ScrollIndexChange OnScrollIndexChange;	
	#endregion

	#region UNITY_SPECIFIC


	/// <summary> Called only once in the life of the game</summary>
	void Start()
	{
		// Blocks GoToPositionInScroll until the arrays below exist, since it indexes realDistance
		// and childs.
		isScrollReady = false;
		// Only items present when Start runs are tracked; items added later are not scaled or
		// snapped to.
		childs = content.GetComponentsInChildren<ScrollWithSnapItems>();
		int length = childs.Length;
		distance = new float[length];
		realDistance = new float[length];
		AddScrollListener();		
		
		SetChildsAppereance();					
		isScrollReady = true;	
		// Runs after isScrollReady is set, otherwise GoToPositionInScroll would return without
		// moving.
		if(startingAtIndex)
			GoToPositionInScroll(startingIndexAtCenter);	
	}


	/// <summary>Update is called once every frame </summary>
	void Update()
	{
		Vector3 pos = content.transform.localPosition;

		// Keeps content within plus or minus half its own width, using bounds measured in the
		// previous frame.
		if(pos.x > maxPosition)
		{		
			content.transform.localPosition = new Vector3(maxPosition, pos.y);		
		}		
		else if (pos.x < minPosition)
		{			
			content.transform.localPosition = new Vector3(minPosition, pos.y);			
		}	
		if(isDragging)
		{
			// A running snap animation would fight the drag, so it is cancelled every dragging
			// frame.
			StopAllCoroutines();
			SetChildsAppereance();
			CalculateItemsDistance();
		}
		if (neddToCalculate)
		{			
			neddToCalculate = false;
			float tempPos = 0;
			tempPos = content.transform.position.x;
			// Moving content by the centre-to-item offset puts that item on the centre; for
			// example, centre at 400 and item at 520 gives an offset of -120.
			tempPos += realDistance[minIndex];				

			Snap(tempPos);
			SetChildsAppereance();
		}		
		
		SetChildsAppereance();
		CalculateMaxAndMinimun();
	}
	#endregion

	#region PUBLIC_FUNCTIONS
	/// <summary>Go to a specific element in scroll </summary>
	/// <remarks>call this function after element is instiated</remarks>
	/// <param name="_index"> index in childs (the times you add new object to content) </param>
	public void GoToPositionInScroll(int _index)
	{	
		if(!isScrollReady)
			return;
		
		CalculateItemsDistance();
		minIndex = _index;
		// Only the upper bound is clamped; a negative index would still go out of range.
		if(minIndex >= childs.Length)
			minIndex = childs.Length-1;
		
		float tempPos = 0;
		tempPos = content.transform.position.x;
		tempPos += realDistance[minIndex];

		Snap(tempPos);
	}	
	#endregion

	#region PRIVATE_FUNCTIONS
	/// <summary>Starts the scroll animation towards a position</summary>
	/// <param name="_position"> value to snap to</param>
	void Snap(float _position)
	{
		StartCoroutine(AnimateScroll(_position));	
	}

	/// <summary>Calculates the maximum and minimum values of object when disappering from view</summary>	
	void CalculateMaxAndMinimun()
	{		
		maxPosition = content.GetComponent<RectTransform>().rect.width/2;
		minPosition = -maxPosition;		
	}

	/// <summary>Animates the Scroll movement</summary>	
	/// <param name="_position"> target position in the scroll</param>	
	IEnumerator AnimateScroll(float _position)
	{				
		// The new index is reported when the animation starts, not when it ends.
		if (OnScrollIndexChange != null)
		{
			OnScrollIndexChange(minIndex);
		}
		float timeLerp = 0;
		Vector3 startPos = content.transform.position;
		Vector3 endPos = new Vector3(_position, content.transform.position.y, content.transform.position.z);
		// The step depends on frame time, so the last frame can overshoot 1; LerpUnclamped also
		// lets the curve overshoot, and endPos is set exactly afterwards.
		while(timeLerp < 1)
		{				
			content.transform.position = Vector3.LerpUnclamped (startPos, endPos, animationCurve.Evaluate(timeLerp));
			timeLerp += Time.deltaTime / timeToAnimation;	
			yield return null;
		}	
		previousIndex = minIndex;	
		content.transform.position = endPos;	
		SetChildsAppereance();
	}

	/// <summary> Sets the appereance of items in the childs </summary>	
	void SetChildsAppereance()
	{
		for (int i = 0; i < childs.Length;)
		{		
			childs[i].SetAppereance();
			i++;		
		}
	}

	/// <summary> Add event listeners to dragging the scroll rect </summary>
	void AddScrollListener()
	{
		//AddListener Drag
		EventTrigger trigger = GetComponent<EventTrigger>();
		EventTrigger.Entry dragEntryStart = new EventTrigger.Entry();
		dragEntryStart.eventID = EventTriggerType.Drag;
		dragEntryStart.callback.AddListener( (BaseEventData data) => { OnStartDrag((PointerEventData)data); } );
		trigger.triggers.Add(dragEntryStart);

		//AddListener EndDrag
		EventTrigger.Entry dragEntryEnd = new EventTrigger.Entry();
		dragEntryEnd.eventID = EventTriggerType.EndDrag;
		dragEntryEnd.callback.AddListener( (BaseEventData data) => { OnStopDraging((PointerEventData)data); } );
		trigger.triggers.Add(dragEntryEnd);
	}


	/// <summary> Calculates the Distances of curren position from all the items in content</summary>
	void CalculateItemsDistance()
	{
        for (int i = 0; i < distance.Length; i++)
        {
			distance[i] = Mathf.Abs(center.transform.position.x - childs[i].transform.position.x);
			realDistance[i] = center.transform.position.x - childs[i].transform.position.x;
        }      
        
		float a = 0;			
		a = Mathf.Min(distance);
		
		if(avoidPreviousItem)
		{
			// If the nearest item is the previous one, it is excluded so the next nearest wins;
			// this needs previousIndex to be within range.
			if(a == distance[previousIndex])
			{
				distance[previousIndex] = float.MaxValue;
			}
			a = Mathf.Min(distance);				
		}

		// On a tie the highest index wins because later matches overwrite earlier ones.
		for (int j = 0; j < childs.Length; j++)
		{
			if (a == distance[j])		
			{		
				minIndex = j;		
			}
		}   
	}	

	/// <summary>Starts Dragging</summary>	
	/// <param name="_data">event data </param>	
	void OnStartDrag(PointerEventData _data)
	{
		isDragging = true;	
	}

	/// <summary>Stops Dragging</summary>		
	/// <param name="_data">event data </param>
	void OnStopDraging(PointerEventData _data)
	{
		isDragging = false;	
		// The snap is deferred to the next Update so it uses distances from the last drag frame.
		neddToCalculate = true;
	}		
	#endregion	
}
