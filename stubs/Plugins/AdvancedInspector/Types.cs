// Stand-in for Advanced Inspector: the runtime types its example scripts build on (ComponentMonoBehaviour, UDictionary, IPreview, IInspect).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdvancedInspector
{
    // A component that belongs to another script rather than to its game object.
    public abstract class ComponentMonoBehaviour : MonoBehaviour
    {
        public MonoBehaviour Owner { get; set; }
    }

    // A dictionary the inspector can draw and Unity can serialize (through a concrete subclass).
    [Serializable]
    public class UDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }

    // Objects the inspector shows in its preview pane.
    public interface IPreview
    {
        UnityEngine.Object[] Preview { get; }
    }

    // Objects the inspector shows instead of this one.
    public interface IInspect
    {
        object[] Inspect { get; }
    }
}
