// Stand-in for the Unity engine: TextGenerator, text laid out in lines with a simple font metric (no glyphs).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct TextGenerationSettings
    {
        public Font font;
        public Color color;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public float scaleFactor;
        public FontStyle fontStyle;
        public TextAnchor textAnchor;
        public HorizontalWrapMode horizontalOverflow;
        public Vector2 generationExtents;
        public Vector2 pivot;
    }

    public struct UILineInfo
    {
        public int startCharIdx;
        public int height;
        public float topY;
        public float leading;
    }

    public sealed class TextGenerator
    {
        // Every character is taken as half the font size wide; a line is the font size times the spacing high.
        const float CharWidth = 0.5f;

        readonly List<UILineInfo> m_Lines = new List<UILineInfo>();

        public TextGenerator() { }
        public TextGenerator(int initialCapacity) { }

        public IList<UILineInfo> lines { get { return m_Lines; } }
        public int lineCount { get { return m_Lines.Count; } }
        public int characterCount { get; private set; }

        static int Size(TextGenerationSettings s) { return s.fontSize > 0 ? s.fontSize : 14; }
        static float LineHeight(TextGenerationSettings s) { return Size(s) * (s.lineSpacing > 0f ? s.lineSpacing : 1f); }

        /// <summary>
        /// Font, style, anchor, scale factor and rich text are ignored. Markup tags count as
        /// ordinary characters, and the first line's top is always 0. Unity instead hides tags and
        /// places lines by anchor and extents.
        /// </summary>
        public bool Populate(string str, TextGenerationSettings settings)
        {
            m_Lines.Clear();
            str = str ?? "";
            characterCount = str.Length;
            float charWidth = Size(settings) * CharWidth;
            bool wrap = settings.horizontalOverflow == HorizontalWrapMode.Wrap && settings.generationExtents.x > 0f;
            int maxChars = wrap ? Mathf.Max(1, Mathf.FloorToInt(settings.generationExtents.x / charWidth)) : int.MaxValue;
            float lineHeight = LineHeight(settings);
            int start = 0;
            while (true)
            {
                AddLine(start, lineHeight);
                int end = str.IndexOf('\n', start);
                int lineEnd = end < 0 ? str.Length : end;
                if (lineEnd - start > maxChars)
                {
                    // Break at the last space that fits, else in the middle of the word.
                    int cut = str.LastIndexOf(' ', start + maxChars, maxChars);
                    start = cut > start ? cut + 1 : start + maxChars;
                    continue;
                }
                if (end < 0) break;
                start = end + 1;
            }
            return true;
        }

        void AddLine(int start, float lineHeight)
        {
            m_Lines.Add(new UILineInfo { startCharIdx = start, height = Mathf.RoundToInt(lineHeight), topY = -m_Lines.Count * lineHeight, leading = 0f });
        }

        public float GetPreferredHeight(string str, TextGenerationSettings settings)
        {
            Populate(str, settings);
            return m_Lines.Count * LineHeight(settings);
        }
    }

    public enum TouchScreenKeyboardType
    {
        Default = 0,
        URL = 3,
        Social = 9,
        Search = 10
    }
}
