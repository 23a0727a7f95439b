namespace AdvancedInspector
{
	using UnityEngine;

	/*
	 * Example of property attributes
	 */

	public class AIExample40_PropertyAttribute : MonoBehaviour 
	{
	}
}
