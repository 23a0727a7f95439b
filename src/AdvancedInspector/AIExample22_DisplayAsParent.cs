/*
 * Component with a nested serializable class tagged by the AdvancedInspector attribute.
 */
namespace AdvancedInspector
{
	using System;
	using UnityEngine;

	public class AIExample22_DisplayAsParent : MonoBehaviour
	{
		[Serializable]
		[AdvancedInspector(true, false)]
		public class SubObject
		{
		}
	}
}
