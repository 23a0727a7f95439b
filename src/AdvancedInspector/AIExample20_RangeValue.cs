/*
 * Exposes a float property over myField, shown in the inspector with a 0 to 10 range.
 */
namespace AdvancedInspector
{
	using UnityEngine;

	public partial class AIExample20_RangeValue : MonoBehaviour
	{
		[Inspect]
		[RangeValue(0.0f, 10.0f)]
		public float MyProperty
		{
			get { return myField; }
			set { myField = value; }
		}
	}
}
