// Stand-in for Unity UI: Mask, clips its children's graphics (nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Mask : UIBehaviour
    {
    }
}
