using UnityEngine;
using UnityEngine.UI;

/// <summary>  Attach to any Content object that is added to the content of scroll rect</summary>
[RequireComponent(typeof(Image))]
public partial class ScrollWithSnapItems : MonoBehaviour 
{
    #region UNITY_SPECIFIC
	/// <summary> Called Only once in the life of Game</summary>
	private void Awake()
	{
		image = GetComponent<Image>();
	}
	#endregion

	#region PUBLIC_FUNCTIONS
	/// <summary> function to set appereance </summary>
	public void SetAppereance()
	{		
		float centreOffset = 0;
		centreOffset = scroll.transform.GetComponent<RectTransform>().position.x;	

		float posX = (centreOffset - transform.position.x);
		// Distance is normalised to half the scroll width, so 0 is at the centre and 1 is at an
		// edge; for example, an offset of 150 in a 600 wide scroll gives 0.5.
		float distance = Mathf.Abs(posX/(scroll.GetComponent<RectTransform>().rect.width * 0.5f));
		if(applyScaling)
		{
			float x = centralScale + (borderScale - centralScale) * scaleCurve.Evaluate(distance);
			
			(transform as RectTransform).localScale = Vector3.one * x;
		}
		// This is computed even when alpha is off; the curve maps the 0 to 1 distance between the
		// centre and border values.
		float alphaValue = centerAlpha + (borderAlpha - centerAlpha) * alphaCurve.Evaluate(distance);
		if(applyAlpha)
		{
			ApplyAlpha(alphaValue);
		}	
	}
	#endregion
	
	#region PRIVATE_FUNCTIONS

	/// <summary>Apply a specific alpha value to current child </summary>
	/// <param name="_alphaValue">alpha value to be set</param>
	void ApplyAlpha(float _alphaValue)
	{		
		Color previousColor = image.color;
		image.color = new Color(previousColor.r, previousColor.g, previousColor.b, 1 * _alphaValue);
		// GetComponentsInChildren includes this object's own Image, so it is set again with the
		// same alpha.
		Image[] imageChilds = GetComponentsInChildren<Image>();

		for(int i = 0; i < imageChilds.Length;)
		{
			Color temp = imageChilds[i].color;
			imageChilds[i].color = new Color(temp.r, temp.g, temp.b, 1 * _alphaValue);
			i++;
		}
	}    
	#endregion	
}
