// Stand-in for Unity UI: Selectable, the base of interactive controls; interactable, target graphic and colours are kept;
// a pointer down selects it while it is interactable (a canvas group above it may forbid that).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// In this stub no state change tints the target graphic, whatever the transition, whereas
    /// Unity's ColorTint fades it to the colour of the state.
    /// </summary>
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public enum Transition
        {
            None,
            ColorTint
        }

        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;
        [SerializeField] private Transition m_Transition = Transition.ColorTint;
        [SerializeField] private ColorBlock m_Colors = ColorBlock.defaultColorBlock;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public Graphic targetGraphic
        {
            get { return m_TargetGraphic; }
            set { m_TargetGraphic = value; }
        }

        public Transition transition
        {
            get { return m_Transition; }
            set { m_Transition = value; }
        }

        public ColorBlock colors
        {
            get { return m_Colors; }
            set { m_Colors = value; }
        }

        public Image image
        {
            get { return m_TargetGraphic as Image; }
            set { m_TargetGraphic = value; }
        }

        public virtual bool IsInteractable()
        {
            for (Transform t = transform; m_Interactable && t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && (!group.interactable || group.ignoreParentGroups))
                    return group.interactable;
            }
            return m_Interactable;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (IsInteractable() && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject);
        }

        public virtual void OnPointerUp(PointerEventData eventData) { }
    }
}
