// Stand-in for the Unity engine: what Unity's serializer leaves in a new script's serialized fields. A serialized
// array or list is never null but empty, a string is empty, and a field of a [Serializable] class holds an
// instance (nested to a limited depth); references to engine objects stay null.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    internal static class SerializedDefaults
    {
        const int MaxDepth = 7;

        internal static void Fill(object _target, int _depth = 0)
        {
            if (_target == null || _depth > MaxDepth) return;
            for (Type t = _target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)))
                        continue;
                    object value = f.GetValue(_target);
                    // A plain class the script made itself is filled in as well: its own serialized fields come from the serializer.
                    if (value != null)
                    {
                        if (IsPlainClass(f.FieldType)) Fill(value, _depth + 1);
                        continue;
                    }
                    value = Default(f.FieldType, _depth);
                    if (value != null) f.SetValue(_target, value);
                }
            }
        }

        static object Default(Type _type, int _depth)
        {
            if (_type == typeof(string)) return string.Empty;
            if (_type.IsArray && _type.GetArrayRank() == 1) return Array.CreateInstance(_type.GetElementType(), 0);
            if (_type.IsGenericType && _type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
                return Activator.CreateInstance(_type);
            if (IsPlainClass(_type) && _type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object value = Activator.CreateInstance(_type, true);
                Fill(value, _depth + 1);
                return value;
            }
            return null;
        }

        static bool IsPlainClass(Type _type)
        {
            return _type.IsClass && !_type.IsAbstract && !typeof(Object).IsAssignableFrom(_type) && !typeof(Delegate).IsAssignableFrom(_type)
                && _type.IsDefined(typeof(SerializableAttribute), false) && !typeof(IDictionary).IsAssignableFrom(_type);
        }
    }
}
