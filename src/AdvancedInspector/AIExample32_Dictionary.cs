namespace AdvancedInspector
{
	using System;
	using UnityEngine;

	// Example
	public class AIExample32_Dictionary : MonoBehaviour
	{
		// Required to show on the inspector
		[Serializable]
		public class StringGameObjectDictionary : UDictionary<string, GameObject>
		{ }

		/// <summary>
		/// A concrete non-generic subclass gives Unity a type it can serialize.
		/// </summary>
		[Serializable]
		public class MaterialColorDictionary : UDictionary<Material, Color> { }
	}
}
