namespace AdvancedInspector
{
	using System;
	using UnityEngine;

	/*
	 * Resolving runtime serialized types.
	 * Sometimes Unity looses the reference type of objects when
	 * scripts recompile. This example show hows to dynamically resolve
	 * an object with a member callback.
	 */

	public partial class AIExample30_RuntimeResolvedDynamic : MonoBehaviour
	{
		/*
		 * Inspect a property.
		 */

		[Inspect]
		[RuntimeResolve("GetResolvedType")]
		public object MyProperty
		{
			get { return myField; }
			// Anything that is not a UnityEngine.Object is stored as null, so a wrong type clears
			// the field.
			set { myField = value as UnityEngine.Object; }
		}

		/*
		 * The Callback
		 */

		// Inspector callback
		private Type GetResolvedType()
		{
			// Always resolves to Material, whatever myField currently holds.
			return typeof(Material);
		}
	}
}
