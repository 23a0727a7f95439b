// Stand-in for Unity UI: LayoutRebuilder; rebuilding a layout does nothing, as no layout maths is done.
namespace UnityEngine.UI
{
    public class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}
