// Stand-in for Unity UI: Toggle; isOn is kept and a change calls onValueChanged, switching the others of its group off;
// a click flips it while it is active and interactable.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleGroup m_Group;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value); }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null)
                    m_Group.UnregisterToggle(this);
                m_Group = value;
                if (m_Group != null)
                {
                    m_Group.RegisterToggle(this);
                    if (m_IsOn)
                        m_Group.NotifyToggleOn(this);
                }
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_Group != null)
            {
                m_Group.RegisterToggle(this);
                if (m_IsOn)
                    m_Group.NotifyToggleOn(this);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
                isOn = !isOn;
        }

        private void Set(bool value)
        {
            if (m_IsOn == value)
                return;
            // A group that may not be left empty keeps its only toggle on.
            if (!value && m_Group != null && !m_Group.allowSwitchOff && !m_Group.AnyOtherOn(this))
                return;
            m_IsOn = value;
            if (m_IsOn && m_Group != null)
                m_Group.NotifyToggleOn(this);
            onValueChanged.Invoke(m_IsOn);
        }
    }
}
