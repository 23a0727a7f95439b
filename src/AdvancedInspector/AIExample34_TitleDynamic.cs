/*
 * Builds a title attribute at call time from the current style field.
 */
namespace AdvancedInspector
{
	using UnityEngine;

	// Example
	public partial class AIExample34_TitleDynamic : MonoBehaviour
	{
		private TitleAttribute GetTitle()
		{
			return new TitleAttribute(style, "This Title Is Dynamic");
		}
	}
}
