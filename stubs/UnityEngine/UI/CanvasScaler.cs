// Stand-in for Unity UI: CanvasScaler; its reference resolution is kept, no scaling is done.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        [SerializeField] protected Vector2 m_ReferenceResolution = new Vector2(800, 600);

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set { m_ReferenceResolution = value; }
        }
    }
}
