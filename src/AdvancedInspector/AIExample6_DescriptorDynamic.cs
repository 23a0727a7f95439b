namespace AdvancedInspector
{
	using System;
	using UnityEngine;

	/* 
	 * Example for the dynamic description system.
	 * This example will make the description dynamically appear or disappear.
	 */

	public partial class AIExample6_DescriptorDynamic : MonoBehaviour
	{
		// Inspect callback. Attribute is automatically applied. You can specify
		// a target to have this callback modifiy another object.
		private Description GetDescription()
		{
			// A new Description is made on each call, so edits to myName show up at once.
			return new Description(myName, "Every item can be changed");
		}
	}
}
