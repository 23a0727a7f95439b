// Stand-in for Unity UI: GraphicRaycaster, the canvas component that finds graphics under the pointer (plain).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : UIBehaviour
    {
    }
}
