namespace AdvancedInspector
{
	using UnityEngine;

	/* 
	 * Example for the multi target capabilities of the inspector.
	 * Demonstrate how to inspect multiple objects while only inspecting
	 * the properties and fields of one.
	 */

	public partial class AIExample44_IInspect : MonoBehaviour, IInspect
	{
		/// <summary>
		/// A new array is built on every read, listing material first, then transform.
		/// </summary>
		public object[] Inspect { get { return new object[] { this.material, this.transform }; } }
	}
}
