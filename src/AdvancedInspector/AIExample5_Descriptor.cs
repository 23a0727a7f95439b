namespace AdvancedInspector
{
	using UnityEngine;

	/* 
	 * Example for the description system.
	 * This example will inspect members from this script.
	 */

	public class AIExample5_Descriptor : MonoBehaviour
	{
	}
}
