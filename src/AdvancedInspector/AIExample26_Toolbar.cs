namespace AdvancedInspector
{
	using UnityEngine;

	// Demonstrates how to use toolbars
	public partial class AIExample26_Toolbar : MonoBehaviour
	{
		/*
		 * Method
		 */

		[Inspect(1)]
		[Style("ToolbarButton", Label = false)]
		[Toolbar("MyToolbar", Flexible = true)]
		public void MyMethod()
		{
			// Shown as an unlabelled button in MyToolbar; each press adds one to myField.
			myField++;
		}
	}
}
