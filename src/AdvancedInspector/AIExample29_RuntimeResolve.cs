namespace AdvancedInspector
{
	using UnityEngine;
		
	public partial class AIExample29_RuntimeResolve : MonoBehaviour
	{
		/*
		 * This property can display a bool, float, string. It does so
		 * after being resolved by the inspector.
		 */

		[Inspect]
		[RuntimeResolve]
		public object MyProperty
		{
			get
			{
				// Any index other than 0 or 1 maps to the string, in both the getter and the
				// setter.
				if (index == 0) return myBoolean;
				else if (index == 1) return myFloat;
				else return myString;
			}
			set
			{
				// The value must match the current index's type; unboxing a mismatched value
				// throws.
				switch (index)
				{
					case 0: myBoolean = (bool)value; break;
					case 1: myFloat = (float)value; break;
					default: myString = (string)value; break;
				}
			}
		}

		/*
		 * Inspect Method.
		 */

		// Inspect a method
		[Inspect]
		public void PressMe()
		{
			// Cycles 0, 1, 2, then back to 0.
			index++;

			if (index > 2)
				index = 0;
		}
	}
}
