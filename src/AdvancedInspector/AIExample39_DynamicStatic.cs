/*
 * Inspector method that flips displayItem between true and false on each call.
 */
namespace AdvancedInspector
{
	using UnityEngine;

	// Example
	public partial class AIExample39_DynamicStatic : MonoBehaviour
	{
		// Inspect a method
		[Inspect]
		public void PressMe()
		{
			displayItem = !displayItem;
		}
	}
}
