/*
 * Exposes two float properties for the inspector, each reading and writing its own separate
 * backing field.
 */
namespace AdvancedInspector
{
	using UnityEngine;

	public partial class AIExample24_Tabs : MonoBehaviour
	{
		/*
		 * Property 
		 */

		[Inspect]
		public float MyFirstProperty
		{
			get { return myFirstField; }
			set { myFirstField = value; }
		}

		/*
		 * Property 
		 */

		[Inspect]
		public float MySecondProperty
		{
			get { return mySecondField; }
			set { mySecondField = value; }
		}
	}
}
