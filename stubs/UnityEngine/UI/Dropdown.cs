// Stand-in for Unity UI: Dropdown; its options and chosen value are kept, the caption shows the chosen option, a change calls onValueChanged.
// A click shows its list ("Dropdown List", a toggle "Item N: text" an option); a click on an item chooses it and hides the list.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable, IPointerClickHandler
    {
        public class DropdownItem : MonoBehaviour
        {
            [SerializeField] private Toggle m_Toggle;

            public Toggle toggle
            {
                get { return m_Toggle; }
                set { m_Toggle = value; }
            }
        }

        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;
            [SerializeField] private Sprite m_Image;

            public OptionData() { }

            public OptionData(string text)
            {
                m_Text = text;
            }

            public string text
            {
                get { return m_Text; }
                set { m_Text = value; }
            }

            public Sprite image
            {
                get { return m_Image; }
                set { m_Image = value; }
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] private Text m_CaptionText;
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

        public Text captionText
        {
            get { return m_CaptionText; }
            set { m_CaptionText = value; RefreshShownValue(); }
        }

        public List<OptionData> options
        {
            get { return m_Options; }
            set { m_Options = value; RefreshShownValue(); }
        }

        public DropdownEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public int value
        {
            get { return m_Value; }
            set
            {
                // With no options the clamp bounds here are 0 and -1, whereas Unity's Dropdown
                // keeps its value and skips the event when the list is empty.
                int newValue = Mathf.Clamp(value, 0, options.Count - 1);
                if (m_Value == newValue)
                    return;
                m_Value = newValue;
                RefreshShownValue();
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        public void RefreshShownValue()
        {
            if (m_CaptionText == null)
                return;
            m_CaptionText.text = m_Value >= 0 && m_Value < options.Count ? options[m_Value].text ?? string.Empty : string.Empty;
        }

        public void AddOptions(List<OptionData> options)
        {
            this.options.AddRange(options);
            RefreshShownValue();
        }

        public void AddOptions(List<string> options)
        {
            foreach (string option in options)
                this.options.Add(new OptionData(option));
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        GameObject m_List;

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Show();
        }

        /// <summary>
        /// This stub builds a bare list of toggles with no template, so CreateDropdownList and
        /// CreateItem are never called; Unity instead instantiates its template through them.
        /// </summary>
        public void Show()
        {
            if (!IsActive() || !IsInteractable() || m_List != null)
                return;
            m_List = new GameObject("Dropdown List", typeof(RectTransform));
            m_List.transform.SetParent(transform, false);
            for (int i = 0; i < options.Count; i++)
            {
                int index = i;
                GameObject item = new GameObject("Item " + i + ": " + options[i].text, typeof(RectTransform));
                item.transform.SetParent(m_List.transform, false);
                Toggle toggle = item.AddComponent<Toggle>();
                toggle.isOn = i == m_Value;
                toggle.onValueChanged.AddListener(on => { value = index; Hide(); });
            }
        }

        public void Hide()
        {
            // This stub destroys the list at once, whereas Unity fades it out and destroys it
            // after a short delay.
            if (m_List != null)
                Destroy(m_List);
            m_List = null;
        }

        protected virtual GameObject CreateDropdownList(GameObject template)
        {
            return Instantiate(template);
        }

        protected virtual DropdownItem CreateItem(DropdownItem itemTemplate)
        {
            return Instantiate(itemTemplate);
        }
    }
}
