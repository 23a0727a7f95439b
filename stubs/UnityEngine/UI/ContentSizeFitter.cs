// Stand-in for Unity UI: ContentSizeFitter, sizes a RectTransform to its content (no layout maths).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ContentSizeFitter : UIBehaviour
    {
    }
}
