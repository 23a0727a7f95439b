namespace AdvancedInspector
{
	using System;
	using UnityEngine;

	/* 
	 * Example for the dynamic inspection system.
	 * Dynamic inspect are performed on runtime based on a callback. 
	 * This way you can change the visibility of any member on runtime.
	 */

	public partial class AIExample3_InspectDynamic : MonoBehaviour
	{
		// Inspect callback. Attribute is automatically applied. You can specify
		// a target to have this callback modifiy another object.
		private bool InspectItem()
		{
			// The item stays visible only while this returns true; PressMe flips it.
			return displayItem;
		}

		// Inspect a method
		[Inspect]
		public void PressMe()
		{
			displayItem = !displayItem;
		}
	}
}
