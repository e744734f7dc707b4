// Stand-in for Microsoft.Maui.Controls.LayoutOptions and LayoutAlignment.
using System.ComponentModel;
using System.Globalization;

namespace Microsoft.Maui.Controls
{
    public enum LayoutAlignment
    {
        Start,
        Center,
        End,
        Fill,
    }

    [TypeConverter(typeof(LayoutOptionsConverter))]
    public struct LayoutOptions : IEquatable<LayoutOptions>
    {
        public LayoutOptions(LayoutAlignment alignment, bool expands)
        {
            Alignment = alignment;
            Expands = expands;
        }

        public LayoutAlignment Alignment { get; set; }
        public bool Expands { get; set; }

        public static readonly LayoutOptions Start = new(LayoutAlignment.Start, false);
        public static readonly LayoutOptions Center = new(LayoutAlignment.Center, false);
        public static readonly LayoutOptions End = new(LayoutAlignment.End, false);
        public static readonly LayoutOptions Fill = new(LayoutAlignment.Fill, false);
        public static readonly LayoutOptions StartAndExpand = new(LayoutAlignment.Start, true);
        public static readonly LayoutOptions CenterAndExpand = new(LayoutAlignment.Center, true);
        public static readonly LayoutOptions EndAndExpand = new(LayoutAlignment.End, true);
        public static readonly LayoutOptions FillAndExpand = new(LayoutAlignment.Fill, true);

        public bool Equals(LayoutOptions other) => Alignment == other.Alignment && Expands == other.Expands;
        public override bool Equals(object obj) => obj is LayoutOptions o && Equals(o);
        public override int GetHashCode() => HashCode.Combine(Alignment, Expands);
        public static bool operator ==(LayoutOptions left, LayoutOptions right) => left.Equals(right);
        public static bool operator !=(LayoutOptions left, LayoutOptions right) => !left.Equals(right);
        public override string ToString() => Alignment + (Expands ? "AndExpand" : "");
    }

    public sealed class LayoutOptionsConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is not string s) return base.ConvertFrom(context, culture, value);
            string name = s.Trim();
            if (name.StartsWith("LayoutOptions.", StringComparison.Ordinal)) name = name.Substring("LayoutOptions.".Length);
            var field = typeof(LayoutOptions).GetField(name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
            // An unknown name throws FormatException here; MAUI's LayoutOptionsConverter throws
            // InvalidOperationException for the same input.
            if (field == null) throw new FormatException($"Cannot convert \"{s}\" into LayoutOptions.");
            return field.GetValue(null);
        }
    }
}
