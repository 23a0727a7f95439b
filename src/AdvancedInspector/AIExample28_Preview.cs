namespace AdvancedInspector
{
	using UnityEngine;
	using System;

	// Example
	public partial class AIExample28_Preview : MonoBehaviour, IPreview
	{
		// IPrevew interface fulfilment
		public UnityEngine.Object[] Preview { get { return myPreviewList; } }
	}
}
