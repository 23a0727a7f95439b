// Stand-in for Unity UI: RectMask2D, clips its children to its rectangle (nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class RectMask2D : UIBehaviour
    {
    }
}
