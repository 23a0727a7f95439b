/*
 * InvokeConstructor returns a new CustomConstructor built by passing a fixed string to its
 * constructor.
 */
namespace AdvancedInspector
{
	using System;
	using UnityEngine;

	// Example
	public partial class AIExample38_Constructor : MonoBehaviour
	{
		public CustomConstructor InvokeConstructor()
		{
			return new CustomConstructor("This was added in a constructor");
		}

		[Serializable]
		public partial class CustomConstructor
		{
		}
	}
}
