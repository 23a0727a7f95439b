/*
 * Holds a private ResetToZero method that sets value back to 0.
 */
namespace AdvancedInspector
{
	using UnityEngine;

	// Example
	public partial class AIExample45_Menu : MonoBehaviour
	{
		private void ResetToZero()
		{
			value = 0;
		}
	}
}
