// Stand-in for the Unity engine: Material, a placeholder that keeps its colour, textures and properties.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        readonly HashSet<string> m_Keywords = new HashSet<string>();

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            foreach (KeyValuePair<string, object> p in source.m_Props) m_Props[p.Key] = p.Value;
            foreach (string k in source.m_Keywords) m_Keywords.Add(k);
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;

        T Get<T>(string name, T fallback)
        {
            object v;
            return m_Props.TryGetValue(name, out v) && v is T ? (T)v : fallback;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetColor(string name, Color value) { m_Props[name] = value; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetInt(string name, int value) { m_Props[name] = (float)value; }
        public int GetInt(string name) { return (int)Get(name, 0f); }
        public void SetVector(string name, Vector4 value) { m_Props[name] = value; }
        public void SetTexture(string name, Texture value) { m_Props[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public void SetTextureOffset(string name, Vector2 value) { m_Props[name + "_ST.offset"] = value; }
        public void SetTextureScale(string name, Vector2 value) { m_Props[name + "_ST.scale"] = value; }
        /// <summary>
        /// Activates nothing and always reports success, while Unity sets up this pass for
        /// immediate drawing.
        /// </summary>
        public bool SetPass(int pass) { return true; }
        public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
        public void CopyPropertiesFromMaterial(Material mat)
        {
            foreach (KeyValuePair<string, object> p in mat.m_Props) m_Props[p.Key] = p.Value;
        }
    }
}
