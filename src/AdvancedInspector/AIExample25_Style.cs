/*
 * Inspector method drawn with the ToolbarButton style; each call adds one to myField.
 */
namespace AdvancedInspector
{
	using UnityEngine;

	public partial class AIExample25_Style : MonoBehaviour
	{
		/*
		 * Method
		 */

		[Inspect]
		[Style("ToolbarButton")]
		public void MyMethod()
		{
			myField++;
		}
	}
}
