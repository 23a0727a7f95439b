namespace AdvancedInspector
{
	using UnityEngine;

	/*
	 * Example for the inspection system.
	 * This example will inspect members from this script.
	 */

	public partial class AIExample2_Inspect : MonoBehaviour
	{
		// Inspect a property
		[Inspect]
		public float MyProperty
		{
			get { return myField; }
			set { myField = value; }
		}

		// Inspect a method
		[Inspect]
		public void MyMethod()
		{
			// Each press of the inspector button adds one to the value MyProperty reports.
			myField++;
		}
	}
}
