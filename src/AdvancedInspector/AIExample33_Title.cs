/*
 * Exposes a read-only int property, with a bold two-line title above it.
 */
namespace AdvancedInspector
{
	using UnityEngine;

	// Example
	public partial class AIExample33_Title : MonoBehaviour
	{
		[Inspect]
		[Title(FontStyle.Bold, "This is a line.\nThis is another line.")]
		public int Value
		{
			get { return value; }
		}
	}
}
