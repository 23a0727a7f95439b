// Stand-in for Unity UI: Graphic, the base of drawn UI elements; its colour and material are kept, nothing is drawn.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// In this stub nothing marks a graphic for rebuild: SetVerticesDirty is empty and
    /// OnPopulateMesh only clears. Unity queues a canvas rebuild and fills a quad.
    /// </summary>
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] protected Material m_Material;
        [SerializeField] private bool m_RaycastTarget = true;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual Material material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        static Material s_DefaultGraphicMaterial;
        public static Material defaultGraphicMaterial
        {
            get { return s_DefaultGraphicMaterial ?? (s_DefaultGraphicMaterial = new Material(Shader.Find("UI/Default"))); }
        }

        public virtual Texture mainTexture
        {
            get { return null; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform ?? GetComponent<RectTransform>(); }
        }

        public Canvas canvas
        {
            get { return GetComponentInParent<Canvas>(); }
        }

        public virtual void SetVerticesDirty() { }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }

        [Obsolete("Use OnPopulateMesh(VertexHelper vh) instead.", false)]
        protected virtual void OnPopulateMesh(Mesh m) { }
    }
}
