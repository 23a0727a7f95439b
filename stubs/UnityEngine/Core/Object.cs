// Stand-in for the Unity engine: Object, the base of every engine object (destroy, instantiate, find, null semantics).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceId;

        readonly int m_InstanceID;
        string m_Name = "";
        // Set once the object is destroyed: from then on it compares equal to null.
        internal bool m_Destroyed;

        public HideFlags hideFlags { get; set; }

        public Object()
        {
            m_InstanceID = ++s_NextInstanceId;
            EngineState.Register(this);
        }

        public string name
        {
            get
            {
                Component c = this as Component;
                if (c != null) return c.m_GameObject != null ? c.m_GameObject.name : "";
                return m_Name;
            }
            set
            {
                Component c = this as Component;
                if (c != null) { if (c.m_GameObject != null) c.m_GameObject.name = value; return; }
                m_Name = value;
            }
        }

        public int GetInstanceID() { return m_InstanceID; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override int GetHashCode() { return m_InstanceID; }
        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object)) return false;
            return this == o;
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        // Destroy: at the end of the current frame (or after t seconds).
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineState.QueueDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        /// <summary>
        /// allowDestroyingAssets is ignored here, so an asset is destroyed like any other object.
        /// Unity refuses to destroy an asset unless this argument is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            EngineState.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go == null) return;
            go.transform.root.gameObject.MoveToScene(SceneManagement.SceneManager.DontDestroyOnLoadHandle);
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Instantiate((Object)original, parent, worldPositionStays);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation, parent);
        }

        public static Object Instantiate(Object original) { return Instantiator.Copy(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Instantiate(original, parent, false); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Instantiator.Copy(original, parent, instantiateInWorldSpace, null, null);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Instantiator.Copy(original, null, false, position, rotation);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Instantiator.Copy(original, parent, true, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in EngineState.FindObjects(type, false)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in EngineState.FindObjects(typeof(T), false)) list.Add((T)o);
            return list.ToArray();
        }
        public static Object[] FindObjectsOfType(Type type) { return new List<Object>(EngineState.FindObjects(type, false)).ToArray(); }
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in EngineState.FindObjects(typeof(T), includeInactive)) list.Add((T)o);
            return list.ToArray();
        }
    }

    /// <summary>
    /// Only three of Unity's HideFlags members are declared here, though their numbers match
    /// Unity's.
    /// </summary>
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInInspector = 2,
        HideAndDontSave = 61
    }
}
