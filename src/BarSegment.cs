/*
 * Shows or hides a bar's segments. Each child with an Image is activated or deactivated, and a
 * child without one has its Outline toggled instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarSegment : MonoBehaviour 
{
	public void Toggle(bool _show) 
	{
		foreach(Transform segment in transform)
		{
			Outline outline = null;
			if(segment != transform)
			{
				if(segment.GetComponent<Image>() != null)
				{
					segment.gameObject.SetActive(_show);
				}
				else
				{
					outline = segment.GetComponent<Outline>();
				}

				if(outline != null)
				{
					outline.enabled = _show;
				}
			}	
		}
	}
}
