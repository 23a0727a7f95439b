namespace AdvancedInspector
{
	using UnityEngine;

	/* 
	 * Example of level based inspection
	 */

	public class AIExample4_InspectLevel : MonoBehaviour
	{
	}
}
