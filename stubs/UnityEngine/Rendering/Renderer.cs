// Stand-in for the Unity engine: renderers, which keep their materials and settings and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        bool m_Instanced;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public bool receiveShadows { get; set; } = true;
        /// <summary>
        /// Unity gives the world box around what is drawn; here it is an empty box at the
        /// transform's position.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public Rendering.LightProbeUsage lightProbeUsage { get; set; } = Rendering.LightProbeUsage.BlendProbes;
        public Rendering.ReflectionProbeUsage reflectionProbeUsage { get; set; } = Rendering.ReflectionProbeUsage.BlendProbes;
        public Matrix4x4 localToWorldMatrix { get { return transform.localToWorldMatrix; } }
        public Matrix4x4 worldToLocalMatrix { get { return transform.worldToLocalMatrix; } }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }
        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value ?? new Material[0]; } }

        // The first use of .material(s) gives this renderer its own copies, as Unity does.
        void Instance()
        {
            if (m_Instanced) return;
            m_Instanced = true;
            // A renderer whose art is missing draws with a blank material of its own.
            if (m_Materials.Length == 0) m_Materials = new[] { new Material((Shader)null) { name = "blank" } };
            for (int i = 0; i < m_Materials.Length; i++)
                if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
        }
        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set { m_Instanced = true; sharedMaterial = value; }
        }
        public Material[] materials
        {
            get { Instance(); return (Material[])m_Materials.Clone(); }
            set { m_Instanced = true; m_Materials = value ?? new Material[0]; }
        }

        MaterialPropertyBlock m_Block;
        public void SetPropertyBlock(MaterialPropertyBlock properties) { m_Block = properties; }
        /// <summary>
        /// Unity clears dest when no block was set; this stub then leaves dest as it was.
        /// </summary>
        public void GetPropertyBlock(MaterialPropertyBlock dest) { if (m_Block != null) dest.CopyFrom(m_Block); }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }
        public bool updateWhenOffscreen { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 size { get; set; }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    // A mesh's data is kept (nothing is uploaded or drawn); bounds are computed from the vertices.
    public sealed class Mesh : Object
    {
        internal int[][] m_SubMeshes = { new int[0] };

        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles
        {
            get
            {
                List<int> all = new List<int>();
                foreach (int[] s in m_SubMeshes) all.AddRange(s);
                return all.ToArray();
            }
            set { m_SubMeshes = new[] { value ?? new int[0] }; }
        }
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Color[] colors { get; set; } = new Color[0];
        public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
        public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
        public Bounds bounds { get; set; }
        public int vertexCount { get { return vertices.Length; } }
        public int subMeshCount
        {
            get { return m_SubMeshes.Length; }
            set
            {
                int[][] s = new int[Math.Max(1, value)][];
                for (int i = 0; i < s.Length; i++) s[i] = i < m_SubMeshes.Length ? m_SubMeshes[i] : new int[0];
                m_SubMeshes = s;
            }
        }
        public int[] GetTriangles(int submesh) { return (int[])m_SubMeshes[submesh].Clone(); }
        public void SetTriangles(int[] triangles, int submesh) { m_SubMeshes[submesh] = triangles ?? new int[0]; }
        public void Clear(bool keepVertexLayout) { Clear(); }
        public void Clear()
        {
            vertices = new Vector3[0]; m_SubMeshes = new[] { new int[0] }; uv = new Vector2[0]; uv2 = new Vector2[0];
            normals = new Vector3[0]; tangents = new Vector4[0]; colors = new Color[0]; boneWeights = new BoneWeight[0];
        }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            Bounds b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        /// <summary>
        /// markNoLongerReadable is ignored: unlike Unity, the mesh data stays readable afterwards.
        /// </summary>
        public void UploadMeshData(bool markNoLongerReadable) { }

        // Appends every mesh's vertices (moved by its transform) and triangles, into one submesh or one each.
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            List<Vector3> verts = new List<Vector3>();
            List<Vector2> uvs = new List<Vector2>();
            List<int[]> subs = new List<int[]>();
            List<int> merged = new List<int>();
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh == null) continue;
                int offset = verts.Count;
                foreach (Vector3 v in ci.mesh.vertices) verts.Add(useMatrices ? ci.transform.MultiplyPoint3x4(v) : v);
                Vector2[] muv = ci.mesh.uv;
                for (int i = 0; i < ci.mesh.vertexCount; i++) uvs.Add(i < muv.Length ? muv[i] : Vector2.zero);
                int[] tris = ci.mesh.m_SubMeshes[Math.Min(ci.subMeshIndex, ci.mesh.subMeshCount - 1)];
                int[] moved = new int[tris.Length];
                for (int i = 0; i < tris.Length; i++) moved[i] = tris[i] + offset;
                if (mergeSubMeshes) merged.AddRange(moved); else subs.Add(moved);
            }
            // Only positions, UVs and triangles are combined; normals, tangents, colors, second
            // UVs and bone weights keep their old values, whereas Unity combines them as well.
            vertices = verts.ToArray();
            uv = uvs.ToArray();
            m_SubMeshes = mergeSubMeshes ? new[] { merged.ToArray() } : subs.Count > 0 ? subs.ToArray() : new[] { new int[0] };
            RecalculateBounds();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public struct BoneWeight
    {
        public int boneIndex0 { get; set; }
        public int boneIndex1 { get; set; }
        public int boneIndex2 { get; set; }
        public int boneIndex3 { get; set; }
    }

    public static class Graphics
    {
        public static Rendering.GraphicsTier activeTier { get; set; } = Rendering.GraphicsTier.Tier3;
        /// <summary>
        /// Blit does nothing here: dest keeps its contents, where Unity would draw source into it.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
        public static void Blit(Texture source, RenderTexture dest, Vector2 scale, Vector2 offset) { }
    }

    public sealed class MaterialPropertyBlock
    {
        readonly System.Collections.Generic.Dictionary<string, object> m_Values = new System.Collections.Generic.Dictionary<string, object>();
        public bool isEmpty { get { return m_Values.Count == 0; } }
        public void Clear() { m_Values.Clear(); }
        public void SetColor(string name, Color value) { m_Values[name] = value; }
        /// <summary>
        /// An ID is stored under its digits, so it and the property's name give two separate
        /// entries, unlike Unity, where both name the same property.
        /// </summary>
        public void SetColor(int nameID, Color value) { m_Values[nameID.ToString()] = value; }
        public void SetFloat(string name, float value) { m_Values[name] = value; }
        public void SetFloat(int nameID, float value) { m_Values[nameID.ToString()] = value; }
        public void SetVector(string name, Vector4 value) { m_Values[name] = value; }
        public void SetTexture(string name, Texture value) { m_Values[name] = value; }
        public Color GetColor(string name) { object v; return m_Values.TryGetValue(name, out v) && v is Color ? (Color)v : Color.clear; }
        public float GetFloat(string name) { object v; return m_Values.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
        internal void CopyFrom(MaterialPropertyBlock other)
        {
            m_Values.Clear();
            foreach (var p in other.m_Values) m_Values[p.Key] = p.Value;
        }
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public bool autodestruct { get; set; }
        public void Clear() { }
    }

    // The line's points are kept; nothing is drawn.
    public sealed class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[2];
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
    }

    public sealed class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float colorTemperature { get; set; } = 6570f;
        public float range { get; set; } = 10f;
        public LightType type { get; set; } = LightType.Point;
        public LightShadows shadows { get; set; }
    }

    public enum LightType { Point = 2, Area = 3 }
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
}
