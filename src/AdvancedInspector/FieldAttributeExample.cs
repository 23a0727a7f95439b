/*
 * Empty attribute that derives FieldAttribute and implements IListAttribute without adding
 * members.
 */
using UnityEngine;

namespace AdvancedInspector
{
    public class FieldAttributeExample : FieldAttribute, IListAttribute
    {
    }
}
