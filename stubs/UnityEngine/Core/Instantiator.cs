// Stand-in for the Unity engine: Object.Instantiate, copying a GameObject tree with its components' fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Instantiator
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Copy(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp == null)
            {
                // A copy constructor (Material) when there is one; else a new object with the fields copied.
                Type type = original.GetType();
                ConstructorInfo copyCtor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { type }, null);
                Object plain;
                if (copyCtor != null) plain = (Object)copyCtor.Invoke(new object[] { original });
                else
                {
                    plain = (Object)Activator.CreateInstance(type, true);
                    CopyFields(original, plain, new Dictionary<Object, Object>());
                }
                plain.name = original.name + "(Clone)";
                if (plain is ScriptableObject) ((ScriptableObject)plain).Awaken();
                return plain;
            }
            GameObject source = go ?? comp.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);

            // Placement: local values as in the original, under the parent (or world values kept).
            Transform t = copy.transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
                copy.MoveToScene(parent.gameObject.m_SceneHandle);
                if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
                else if (worldPositionStays)
                {
                    t.position = source.transform.position;
                    t.rotation = source.transform.rotation;
                }
            }
            else
            {
                copy.MoveToScene(SceneManagement.SceneManager.ActiveHandle);
                if (position.HasValue) { t.m_LocalPosition = position.Value; t.m_LocalRotation = rotation.Value; }
                else if (source.transform.parent != null)
                {
                    t.m_LocalPosition = source.transform.position;
                    t.m_LocalRotation = source.transform.rotation;
                }
            }
            if (copy.activeInHierarchy) Awaken(copy);
            return go != null ? (Object)copy : map[comp];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.m_SceneHandle = 0;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.SetActiveQuiet(source.activeSelf);
            map[source] = copy;
            Transform st = source.transform, ct = copy.transform;
            map[st] = ct;
            CopyFields(st, ct, null);
            ct.m_Parent = null;
            ct.m_Children.Clear();
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in st.m_Children)
            {
                if (child.m_Destroyed) continue;
                GameObject cg = CopyTree(child.gameObject, map);
                cg.transform.m_Parent = ct;
                ct.m_Children.Add(cg.transform);
            }
            return copy;
        }

        // Awake and OnEnable on every active object of the new tree, parents first.
        static void Awaken(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || !go.activeInHierarchy) return;
                Lifecycle.Awaken(c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.activeInHierarchy) Awaken(child.gameObject);
        }

        // Member-wise copy of the fields; references into the copied tree point at their copies. Lists and
        // arrays get a copy of their own, and other reference fields that are not serialized (a cache, a
        // dictionary...) keep the new object's own initial value, so that copies share no mutable state.
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour) ((Behaviour)to).m_Enabled = ((Behaviour)from).m_Enabled;
            CopyMembers(from, to, from.GetType(), map);
        }

        static void CopyMembers(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsLiteral || f.IsInitOnly && !f.FieldType.IsValueType) continue;
                    object v = f.GetValue(from);
                    Type ft = f.FieldType;
                    // An event's or delegate's subscribers are not serialized: a copy starts with none, as in Unity.
                    if (v is Delegate) continue;
                    if (v == null || ft.IsValueType || v is string) { if (!f.IsInitOnly) f.SetValue(to, v); continue; }
                    if (v is Object) { f.SetValue(to, Remap((Object)v, map)); continue; }
                    if (v is Array || v is IList && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        f.SetValue(to, CopyValue(v, map));
                        continue;
                    }
                    if (Serialized(f)) f.SetValue(to, CopyValue(v, map));
                }
            }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        // Unity's serializer stops at a depth of 10 too (guards against cycles).
        static int s_Depth;
        static readonly MethodInfo s_Clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        // A serialized plain class is held by value, as Unity's serializer does: copy it, with its own lists.
        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null || v is Object || v is string || v.GetType().IsValueType) return Remap(v, map);
            if (v is Array) return CopyArray((Array)v, map);
            Type type = v.GetType();
            if (v is IList && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return CopyList((IList)v, map);
            if (!type.IsDefined(typeof(SerializableAttribute), false) || v is Delegate || s_Depth >= 10) return v;
            // A new object of the class (its unserialized fields keep their own initial values, as a runtime
            // UnityEvent listener list is not copied), else a member-wise clone.
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            object copy = ctor != null ? ctor.Invoke(null) : s_Clone.Invoke(v, null);
            s_Depth++;
            try { CopyMembers(v, copy, type, map); }
            finally { s_Depth--; }
            return copy;
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            Object mapped;
            if (o != null && map != null && map.TryGetValue(o, out mapped)) return mapped;
            return v;
        }

        static Array CopyArray(Array a, Dictionary<Object, Object> map)
        {
            Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
            return copy;
        }

        static IList CopyList(IList list, Dictionary<Object, Object> map)
        {
            IList copy = (IList)Activator.CreateInstance(list.GetType());
            foreach (object item in list) copy.Add(CopyValue(item, map));
            return copy;
        }
    }
}
