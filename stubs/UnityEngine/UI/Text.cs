// Stand-in for Unity UI: Text; its string, font, size and alignment are kept, nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] private bool m_RichText = true;
        private TextGenerator m_TextCache;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; }
        }

        public bool supportRichText
        {
            get { return m_RichText; }
            set { m_RichText = value; }
        }

        public TextGenerator cachedTextGenerator
        {
            get { return m_TextCache ?? (m_TextCache = new TextGenerator()); }
        }

        /// <summary>
        /// This stub fixes line spacing and scale factor at 1, always wraps and sets no pivot,
        /// whereas Unity takes these from the Text's own settings and its canvas.
        /// </summary>
        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            var settings = new TextGenerationSettings();
            settings.generationExtents = extents;
            settings.font = m_Font;
            settings.fontSize = m_FontSize;
            settings.lineSpacing = 1f;
            settings.textAnchor = m_Alignment;
            settings.richText = m_RichText;
            settings.color = color;
            settings.scaleFactor = 1f;
            // A UI Text wraps at its width.
            settings.horizontalOverflow = HorizontalWrapMode.Wrap;
            return settings;
        }
    }
}
