/*
 * Float property over myField, drawn with 10 spacing units after it.
 */
namespace AdvancedInspector
{
	using UnityEngine;

	public partial class AIExample23_Space : MonoBehaviour
	{
		[Inspect]
		[Spacing(After = 10)]
		public float MyProperty
		{
			get { return myField; }
			set { myField = value; }
		}
	}
}
