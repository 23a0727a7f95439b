/*
 * On Awake, deactivates its GameObject when the matching flag is set and the running platform is
 * Android or iPhone.
 */
using UnityEngine;

public partial class HideObjectByPlatform : MonoBehaviour
{
	public bool hideIfAndroid;
	public bool hideIfIOS;

	void Awake()
	{
		if (hideIfAndroid == true)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				gameObject.SetActive (false);
			}
		}

		if (hideIfIOS == true)
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer) 
			{
				gameObject.SetActive (false);
			}
		}
	}
}
