/*
 * Nested serializable class whose ToString override returns its name field as its text.
 */
namespace AdvancedInspector
{
	using System;
	using UnityEngine;

	// Example
	public partial class AIExample35_ToString : MonoBehaviour
	{
		[Serializable]
		public partial class Nested
		{
			public override string ToString()
			{
				return name;
			}
		}
	}
}
