// Stand-in for Unity UI: Slider; value is kept within min and max and a change calls onValueChanged; a press or a
// drag on it sets the value where the finger is along its width.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : Selectable, IDragHandler
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private RectTransform m_FillRect;
        [SerializeField] private float m_MinValue = 0f;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] protected float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public RectTransform fillRect
        {
            get { return m_FillRect; }
            set { m_FillRect = value; }
        }

        public float minValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; Set(m_Value); }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; Set(m_Value); }
        }

        public virtual float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        public float normalizedValue
        {
            get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.InverseLerp(m_MinValue, m_MaxValue, value); }
            set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
        }

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            OnDrag(eventData);
        }

        /// <summary>
        /// This stub reads the pointer along the slider's own width, left to right, for any button.
        /// Unity's Slider measures along its handle or fill area in its set direction and answers
        /// only the left button.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            RectTransform rect = transform as RectTransform;
            if (!IsInteractable() || rect == null)
                return;
            // Where its left and right ends are seen on the screen (with no camera, an overlay canvas, world is screen).
            Canvas canvas = GetComponentInParent<Canvas>();
            Camera cam = canvas != null && canvas.rootCanvas.renderMode == RenderMode.ScreenSpaceCamera ? canvas.rootCanvas.worldCamera : null;
            Vector3 left = rect.TransformPoint(new Vector3(rect.rect.xMin, rect.rect.center.y)), right = rect.TransformPoint(new Vector3(rect.rect.xMax, rect.rect.center.y));
            if (cam != null)
            {
                left = cam.WorldToScreenPoint(left);
                right = cam.WorldToScreenPoint(right);
            }
            normalizedValue = Mathf.InverseLerp(left.x, right.x, eventData.position.x);
        }

        private void Set(float input)
        {
            // This stub swaps reversed bounds, so min 1 and max 0 keep 0.3 as it is, whereas Unity
            // clamps with min and max as given.
            float newValue = m_MinValue < m_MaxValue ? Mathf.Clamp(input, m_MinValue, m_MaxValue) : Mathf.Clamp(input, m_MaxValue, m_MinValue);
            if (m_Value == newValue)
                return;
            m_Value = newValue;
            m_OnValueChanged.Invoke(newValue);
        }
    }
}
