// Stand-in for the Full Inspector plug-in: its inspector attributes (editor metadata only, nothing reads them at run time).
using System;

namespace FullInspector
{
    public enum CommentType { None, Info, Warning }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class InspectorButtonAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method, AllowMultiple = true)]
    public sealed class InspectorCategoryAttribute : Attribute { public string Category; public InspectorCategoryAttribute(string category) { Category = category; } }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class InspectorCommentAttribute : Attribute
    {
        public CommentType Type; public string Comment;
        public InspectorCommentAttribute(string comment) : this(CommentType.Info, comment) { }
        public InspectorCommentAttribute(CommentType type, string comment) { Type = type; Comment = comment; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class InspectorDisabledAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class InspectorDividerAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class InspectorHeaderAttribute : Attribute { public string Header; public InspectorHeaderAttribute(string header) { Header = header; } }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class InspectorHideIfAttribute : Attribute { public string ConditionalMemberName; public InspectorHideIfAttribute(string conditionalMemberName) { ConditionalMemberName = conditionalMemberName; } }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class InspectorShowIfAttribute : Attribute { public string ConditionalMemberName; public InspectorShowIfAttribute(string conditionalMemberName) { ConditionalMemberName = conditionalMemberName; } }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class InspectorHidePrimaryAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class InspectorIndentAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class InspectorMarginAttribute : Attribute { public int Margin; public InspectorMarginAttribute(int margin) { Margin = margin; } }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class InspectorNameAttribute : Attribute { public string DisplayName; public InspectorNameAttribute(string displayName) { DisplayName = displayName; } }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class InspectorOrderAttribute : Attribute { public double Order; public InspectorOrderAttribute(double order) { Order = order; } }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class InspectorRangeAttribute : Attribute { public float Min, Max; public InspectorRangeAttribute(float min, float max) { Min = min; Max = max; } }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class InspectorTooltipAttribute : Attribute { public string Tooltip; public InspectorTooltipAttribute(string tooltip) { Tooltip = tooltip; } }

    // Keeps a member out of UnityJson (like Full Inspector keeps it out of its serializer).
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class NotSerializedAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class ShowInInspectorAttribute : Attribute { }
}
