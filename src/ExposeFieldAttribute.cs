/*
 * Marker attribute with no members, allowed only on fields and properties.
 */
using System;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class ExposeFieldAttribute : Attribute
{
}
