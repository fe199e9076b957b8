// Stand-in for HeavyDutyInspector: inspector decoration only, so the attributes hold nothing.
using System;

namespace HeavyDutyInspector
{
    public enum Style { Line, Box }
    public enum Alignment { Left, Center, Right }
    public enum ColorEnum { White, Red, Green, Blue, Cyan, Yellow }
    public enum CommentType { None, Info, Warning, Error }

    [AttributeUsage(AttributeTargets.Field)]
    public class ComplexHeaderAttribute : Attribute
    {
        public ComplexHeaderAttribute(string text, Style style, Alignment alignment, ColorEnum textColor, ColorEnum backgroundColor) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class CommentAttribute : Attribute
    {
        public CommentAttribute(string comment, CommentType messageType = CommentType.None, int order = 0) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class ReorderableArrayAttribute : Attribute
    {
        public ReorderableArrayAttribute(bool useDefaultComponentDrawer = false) { }
    }
}
