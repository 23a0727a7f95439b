// Stand-in for the Unity engine: GameObject, a named, tagged, activatable holder of components.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        string m_Tag = "Untagged";
        internal int m_SceneHandle;
        // A prefab or loaded asset tree (flag on its root): in no scene, never awoken, never updated.
        internal bool m_AssetRoot;
        internal bool IsAsset { get { return m_Transform.root.gameObject.m_AssetRoot; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            m_Transform = rect ? new RectTransform() : new Transform();
            Attach(m_Transform);
            m_SceneHandle = SceneManager.ActiveHandle;
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        // Used for prefab/asset trees: no scene, no Awake.
        internal static GameObject CreateAsset(string name)
        {
            GameObject go = new GameObject(name);
            go.m_AssetRoot = true;
            go.m_SceneHandle = 0;
            return go;
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }
        /// <summary>
        /// Any int is stored as the layer here. Unity accepts only 0 to 31 and logs an error for
        /// any other value.
        /// </summary>
        public int layer { get; set; }
        public string tag
        {
            get { return m_Tag; }
            // Any string is taken as the tag here, and null or empty becomes Untagged. Unity
            // throws when the tag is not one defined in the project.
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }
        /// <summary>
        /// This stub only compares the strings. Unity also reports an error when the tag is not
        /// defined.
        /// </summary>
        public bool CompareTag(string tag) { return m_Tag == tag; }
        public Scene scene { get { return new Scene(m_SceneHandle); } }

        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf) return false;
                Transform p = m_Transform != null ? m_Transform.parent : null;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }
        [Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (was != now) Lifecycle.ActivationChanged(this, now);
        }

        // Sets activeSelf with no callback (a copy being built).
        internal void SetActiveQuiet(bool value) { m_ActiveSelf = value; }

        internal void MoveToScene(int handle)
        {
            m_SceneHandle = handle;
            foreach (Transform child in m_Transform.m_Children) child.gameObject.MoveToScene(handle);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform)) m_Transform.BecomeRect();
                return m_Transform;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            if (c is MonoBehaviour) SerializedDefaults.Fill(c);
            Attach(c);
            if (!IsAsset && activeInHierarchy) Lifecycle.Awaken(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T) return (T)(object)c;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }
        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T) results.Add((T)(object)c);
        }
        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }

        // This object first, then its children depth-first; inactive ones only when asked.
        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in m_Transform.m_Children.ToArray())
                foreach (GameObject g in child.gameObject.Tree(includeInactive)) yield return g;
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (GameObject g in Tree(includeInactive))
            {
                T c = g.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (GameObject g in Tree(includeInactive))
            {
                Component c = g.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }
        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            foreach (GameObject g in Tree(includeInactive))
                foreach (Component c in g.m_Components)
                    if (!c.m_Destroyed && c is T) results.Add((T)(object)c);
        }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> list = new List<Component>();
            foreach (GameObject g in Tree(includeInactive))
                foreach (Component c in g.m_Components)
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            for (Transform t = m_Transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                list.AddRange(t.gameObject.GetComponents<T>());
            }
            return list.ToArray();
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            foreach (Component c in m_Components.ToArray())
                if (!c.m_Destroyed && c is MonoBehaviour) any |= Lifecycle.CallWith((MonoBehaviour)c, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored, so nothing is logged when no script receives the
            // message. Unity logs an error under RequireReceiver.
            foreach (GameObject g in Tree(false)) g.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
        }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored, so nothing is logged when no script up the chain
            // receives the message. Unity logs an error under RequireReceiver.
            for (Transform t = m_Transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        // Finds an active object by name, or by a path "a/b/c" from a root.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in EngineState.SceneGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (slash < 0)
                {
                    if (go.name == name) return go;
                }
                else if (go.transform.parent == null && go.name == first)
                {
                    Transform t = go.transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// A tag that is not defined just finds nothing here, where Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in EngineState.SceneGameObjects())
                if (go.activeInHierarchy && go.CompareTag(tag)) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here, where Unity throws.
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in EngineState.SceneGameObjects())
                if (go.activeInHierarchy && go.CompareTag(tag)) list.Add(go);
            return list.ToArray();
        }
    }
}
