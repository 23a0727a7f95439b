// Stand-in for Unity UI: EventSystem, with its touch input module; the last one enabled is current. Each frame the
// current one takes the finger from Input: what lies under it (the UI object the device draws there, then what the
// main camera's physics raycaster hits), pointer down bubbled up the hierarchy to the nearest handler, selection,
// drag past the threshold, pointer up, and the click on the object that took the down.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        const float DragThreshold = 10f;

        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        GameObject m_Over, m_Pressed, m_Dragged;
        Vector2 m_PressPosition;
        bool m_Dragging, m_ForClick;

        protected override void OnEnable()
        {
            base.OnEnable();
            current = this;
        }

        protected override void OnDisable()
        {
            if (current == this)
                current = null;
            base.OnDisable();
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }

        protected virtual void Update()
        {
            if (current != this || Input.touchCount == 0)
                return;
            Touch touch = Input.GetTouch(0);
            PointerEventData pointer = new PointerEventData(this) { position = touch.position, delta = touch.deltaPosition };
            List<RaycastResult> hits = new List<RaycastResult>();
            RaycastAll(pointer, hits);
            m_Over = hits.Count > 0 ? hits[0].gameObject : null;
            if (touch.phase == TouchPhase.Began)
                Press(pointer);
            else if (touch.phase == TouchPhase.Moved)
                Drag(pointer);
            else if (touch.phase == TouchPhase.Ended)
                Release(pointer);
        }

        void Press(PointerEventData pointer)
        {
            m_PressPosition = pointer.position;
            m_Dragging = false;
            m_ForClick = true;
            SetSelectedGameObject(null);
            m_Pressed = ExecuteHierarchy<IPointerDownHandler>(m_Over, h => h.OnPointerDown(pointer)) ?? Handler<IPointerClickHandler>(m_Over);
            m_Dragged = Handler<IDragHandler>(m_Over);
        }

        void Drag(PointerEventData pointer)
        {
            if (m_Dragged == null)
                return;
            if (!m_Dragging && (pointer.position - m_PressPosition).magnitude >= DragThreshold)
                m_Dragging = true;
            if (!m_Dragging)
                return;
            // A drag that another object handles takes the touch from the pressed one: no click comes.
            if (m_Pressed != m_Dragged)
            {
                Execute<IPointerUpHandler>(m_Pressed, h => h.OnPointerUp(pointer));
                m_Pressed = null;
                m_ForClick = false;
            }
            Execute<IDragHandler>(m_Dragged, h => h.OnDrag(pointer));
        }

        void Release(PointerEventData pointer)
        {
            Execute<IPointerUpHandler>(m_Pressed, h => h.OnPointerUp(pointer));
            if (m_ForClick && m_Pressed != null && m_Pressed == Handler<IPointerClickHandler>(m_Over))
                Execute<IPointerClickHandler>(m_Pressed, h => h.OnPointerClick(pointer));
            if (m_Dragging)
                Execute<IEndDragHandler>(m_Dragged, h => h.OnEndDrag(pointer));
            // The lifted finger's pointer is gone: it is over nothing.
            m_Over = m_Pressed = m_Dragged = null;
            m_Dragging = false;
        }

        // A component hears an event while it is enabled on an active object.
        static bool Hears<T>(Component c)
        {
            Behaviour b = c as Behaviour;
            return c is T && (b == null || b.isActiveAndEnabled);
        }

        static bool Execute<T>(GameObject target, Action<T> call)
        {
            if (target == null)
                return false;
            bool heard = false;
            foreach (Component c in target.GetComponents<Component>())
                if (Hears<T>(c))
                {
                    call((T)(object)c);
                    heard = true;
                }
            return heard;
        }

        // The nearest object from target up its parents that has a handler of T.
        static GameObject Handler<T>(GameObject target)
        {
            for (Transform t = target == null ? null : target.transform; t != null; t = t.parent)
                foreach (Component c in t.GetComponents<Component>())
                    if (Hears<T>(c))
                        return t.gameObject;
            return null;
        }

        static GameObject ExecuteHierarchy<T>(GameObject target, Action<T> call)
        {
            GameObject handler = Handler<T>(target);
            Execute(handler, call);
            return handler;
        }

        /// <summary>
        /// What lies under eventData's position, nearest first: the UI object the device draws under the finger there
        /// (unless a canvas group or the canvas's disabled raycaster lets touches through), then the colliders the
        /// main camera's ray through that point hits.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            GameObject drawn = Input.drawnUnderFinger;
            if (drawn != null && drawn.activeInHierarchy && eventData.position == (Vector2)Input.mousePosition && TakesRays(drawn.transform))
            {
                Canvas canvas = drawn.GetComponentInParent<Canvas>();
                raycastResults.Add(new RaycastResult { gameObject = drawn, sortingOrder = canvas == null ? 0 : canvas.sortingOrder });
            }
            Camera camera = Camera.main;
            if (camera == null)
                return;
            Ray ray = camera.ScreenPointToRay(new Vector3(eventData.position.x * camera.pixelWidth / Screen.width, eventData.position.y * camera.pixelHeight / Screen.height, 0f));
            foreach (RaycastHit hit in Physics.RaycastAll(ray, camera.farClipPlane))
                raycastResults.Add(new RaycastResult { gameObject = hit.collider.gameObject });
        }

        static bool TakesRays(Transform t)
        {
            bool raycasterFound = false;
            for (; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.blocksRaycasts)
                    return false;
                UI.GraphicRaycaster raycaster = t.GetComponent<UI.GraphicRaycaster>();
                if (raycaster != null && !raycasterFound)
                {
                    if (!raycaster.isActiveAndEnabled)
                        return false;
                    raycasterFound = true;
                }
            }
            return true;
        }

        /// <summary>Whether the finger on the screen is over an object that takes events.</summary>
        public bool IsPointerOverGameObject()
        {
            return m_Over != null;
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return pointerId == 0 && m_Over != null;
        }
    }
}
