// Stand-in for TextMeshPro: TMP_Text, the base of TextMeshPro labels; text is kept (colour is Graphic's).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = string.Empty;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? string.Empty; }
        }
    }
}
