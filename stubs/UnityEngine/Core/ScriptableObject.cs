// Stand-in for the Unity engine: ScriptableObject, a data asset (created in code or loaded from Resources).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            SerializedDefaults.Fill(so);
            so.Awaken();
            return so;
        }
        public static ScriptableObject CreateInstance(string className)
        {
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(className, false);
                if (t != null && typeof(ScriptableObject).IsAssignableFrom(t)) return CreateInstance(t);
            }
            return null;
        }

        // Created or loaded: Awake then OnEnable, as Unity calls them on a ScriptableObject.
        internal void Awaken()
        {
            Lifecycle.Call(this, "Awake");
            Lifecycle.Call(this, "OnEnable");
        }
    }
}
