/*
 * Static predicate that returns the displayItem flag of an AIExample39_DynamicStatic instance.
 */
using UnityEngine;

namespace AdvancedInspector
{
    public class StaticDynamicExample
    {
        private static bool Inspect(InspectAttribute inspect, object instance, object value)
        {
            AIExample39_DynamicStatic example = (instance as AIExample39_DynamicStatic);
            // A null instance or any other type yields false.
            if (example == null)
            {
                return false;
            }

            return example.displayItem;
        }
    }
}
