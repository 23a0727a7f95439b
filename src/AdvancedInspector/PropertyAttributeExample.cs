/*
 * Empty subclass of PropertyAttribute that declares no members of its own.
 */
using UnityEngine;

namespace AdvancedInspector
{
    public class PropertyAttributeExample : PropertyAttribute
    {
    }
}
