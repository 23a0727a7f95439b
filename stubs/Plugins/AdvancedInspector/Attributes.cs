// Stand-in for Advanced Inspector: the editor-only attributes the inspector reads; in a player they only mark the members.
using System;
using UnityEngine;

namespace AdvancedInspector
{
    // Base of the attributes that describe how one field is drawn.
    public abstract class FieldAttribute : Attribute
    {
    }

    // Marks a field attribute that also applies to each item of a list.
    public interface IListAttribute
    {
    }

    // On a class: whether the inspector draws it, and whether it shows every member without [Inspect].
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = true)]
    public class AdvancedInspectorAttribute : Attribute
    {
        public bool ShowScript { get; set; }
        public bool InspectDefaultItems { get; set; }

        public AdvancedInspectorAttribute(bool showScript, bool inspectDefaultItems)
        {
            ShowScript = showScript;
            InspectDefaultItems = inspectDefaultItems;
        }
    }

    // Shows a member in the inspector; the number orders the members.
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public class InspectAttribute : Attribute
    {
        public int Priority { get; set; }

        public InspectAttribute()
        {
        }

        public InspectAttribute(int priority)
        {
            Priority = priority;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class RangeValueAttribute : FieldAttribute
    {
        public float Min { get; set; }
        public float Max { get; set; }

        public RangeValueAttribute(float min, float max)
        {
            Min = min;
            Max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public class SpacingAttribute : Attribute
    {
        public int After { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public class StyleAttribute : Attribute
    {
        public string Style { get; set; }
        public bool Label { get; set; } = true;

        public StyleAttribute(string style)
        {
            Style = style;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public class ToolbarAttribute : Attribute
    {
        public string Name { get; set; }
        public bool Flexible { get; set; }

        public ToolbarAttribute(string name)
        {
            Name = name;
        }
    }

    // The member's value is drawn as the type it holds at run time, or as the type the named method returns.
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class RuntimeResolveAttribute : Attribute
    {
        public string MethodName { get; set; }

        public RuntimeResolveAttribute()
        {
        }

        public RuntimeResolveAttribute(string methodName)
        {
            MethodName = methodName;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public class TitleAttribute : Attribute
    {
        public FontStyle Style { get; set; }
        public string Message { get; set; }

        public TitleAttribute(FontStyle style, string message)
        {
            Style = style;
            Message = message;
        }
    }

    // No picking of a reference from the scene for this field.
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class NoPickerAttribute : Attribute
    {
    }

    // The field's abstract type is filled by choosing one of its derived classes.
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class CreateDerivedAttribute : Attribute
    {
    }

    // A member's display name and help text, as an inspector callback returns it.
    public class Description
    {
        public string Name { get; set; }
        public string Text { get; set; }

        public Description(string name, string text)
        {
            Name = name;
            Text = text;
        }
    }
}
