// Stand-in for Unity UI: InputField; its text is kept, a change calls onValueChanged and ending the edit calls onEndEdit.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public enum InputType
        {
            Standard,
            Password
        }

        public enum LineType
        {
            SingleLine
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] protected Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] private InputType m_InputType;
        [SerializeField] private LineType m_LineType;
        [SerializeField] private TouchScreenKeyboardType m_KeyboardType;
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] protected string m_Text = string.Empty;
        private bool m_Focused;

        public string text
        {
            get { return m_Text; }
            set
            {
                string newText = value ?? string.Empty;
                if (m_CharacterLimit > 0 && newText.Length > m_CharacterLimit)
                    newText = newText.Substring(0, m_CharacterLimit);
                if (m_Text == newText)
                    return;
                m_Text = newText;
                // This stub copies the text to the label as is, even for InputType.Password, where
                // Unity shows asterisks instead.
                if (m_TextComponent != null)
                    m_TextComponent.text = m_Text;
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        public Text textComponent
        {
            get { return m_TextComponent; }
            set { m_TextComponent = value; }
        }

        public Graphic placeholder
        {
            get { return m_Placeholder; }
            set { m_Placeholder = value; }
        }

        public InputType inputType
        {
            get { return m_InputType; }
            set { m_InputType = value; }
        }

        public LineType lineType
        {
            get { return m_LineType; }
            set { m_LineType = value; }
        }

        public TouchScreenKeyboardType keyboardType
        {
            get { return m_KeyboardType; }
            set { m_KeyboardType = value; }
        }

        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set { m_CharacterLimit = Math.Max(0, value); }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public bool isFocused
        {
            get { return m_Focused; }
        }

        /// <summary>
        /// This stub only sets the flag, at once: no keyboard opens and typing never reaches the
        /// text, which changes only through the text setter. Unity takes focus on a later frame.
        /// </summary>
        public void ActivateInputField()
        {
            m_Focused = true;
        }

        public void DeactivateInputField()
        {
            if (!m_Focused)
                return;
            m_Focused = false;
            m_OnEndEdit.Invoke(m_Text);
        }
    }
}
