/*
 * Warms up font glyph caches at startup. For each font, Awake builds one rich-text string of
 * sample characters at sizes 8 through 30, plus the digits at each size in m_bigFonts, and puts it
 * in a temporary Text under this object. A coroutine then destroys those objects after the frame
 * has rendered.
 */
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class FontCache : MonoBehaviour 
{
    /// <summary>Fonts whose glyphs are rendered once at start, so text never waits for them.</summary>
    public Font[] fonts = new Font[0];
    /// <summary>Extra sizes at which the digits are rendered.</summary>
    public int[] m_bigFonts = new int[0];

    private void Awake()
    {
        // Shared across the font loop and never cleared, so each later font's Text also carries
        // every earlier font's markup.
        StringBuilder s = new StringBuilder(5000);

        List<GameObject> list = new List<GameObject>(fonts.Length);
        for (int i = 0; i < fonts.Length; i++) 
        {
            Font font = fonts[i];
            for (int size = 8; size <= 30; size++)
            {
                s.Append("<size=");
                s.Append(size.ToString());
                s.Append(">");
                s.Append("QWERTYUIOPASDFGHJKLÑZXCVBNM;:_*1234567890'¡!·$%&/()=?¿qwertyuiopasdfghjklñzxcvbnm+-");
                s.Append("</size>");
            }

            // For m_bigFonts {48} this adds "<size=48>1234567890+-</size>".
            for (int j = 0; j < m_bigFonts.Length; j++) 
            {
                s.Append("<size=" + m_bigFonts[j] + ">" + "1234567890+-" + "</size>");
            }

            GameObject gameObject = new GameObject("Cache Text");
            gameObject.transform.parent = this.transform;
            Text text = gameObject.AddComponent<Text>();
            text.supportRichText = true;
            text.text = s.ToString();
            text.font = font;
            list.Add(gameObject);
        }

        StartCoroutine(DelayedDisable(list));
    }

    private IEnumerator DelayedDisable(List<GameObject> _list)
    {
        // Waiting for the end of the frame lets the Text objects be drawn once before they are
        // removed.
        yield return new WaitForEndOfFrame();
        for(int i=0; i<_list.Count; i++)
        {
            Destroy(_list[i]);
        }

        _list.Clear();
    }
}
