// Stand-in for the Unity engine: Scene, a handle to a loaded (or unloaded) scene.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly int m_Handle;
        internal Scene(int handle) { m_Handle = handle; }
        internal int handle { get { return m_Handle; } }

        SceneManager.SceneData Data { get { return SceneManager.Get(m_Handle); } }

        public string name { get { SceneManager.SceneData d = Data; return d != null ? d.Name : null; } }
        public string path { get { SceneManager.SceneData d = Data; return d != null ? d.Path : null; } }
        public int buildIndex { get { SceneManager.SceneData d = Data; return d != null ? d.BuildIndex : -1; } }
        public bool isLoaded { get { SceneManager.SceneData d = Data; return d != null && d.Loaded; } }
        public bool IsValid() { return Data != null; }

        /// <summary>
        /// Unity throws an ArgumentException when the scene is not loaded; this stub instead
        /// returns the parentless objects carrying its handle, possibly none.
        /// </summary>
        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in EngineState.SceneGameObjects())
                if (go.m_SceneHandle == m_Handle && go.transform.parent == null) roots.Add(go);
            return roots.ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
        public override bool Equals(object other) { return other is Scene && ((Scene)other).m_Handle == m_Handle; }
        public override int GetHashCode() { return m_Handle; }
    }

    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }
}
