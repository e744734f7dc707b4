// Stand-in for Microsoft.Maui.GridLength and GridUnitType (Microsoft.Maui.Core).
using System.ComponentModel;
using System.Globalization;

namespace Microsoft.Maui
{
    public enum GridUnitType
    {
        Absolute,
        Star,
        Auto,
    }

    [TypeConverter(typeof(GridLengthTypeConverter))]
    public readonly struct GridLength : IEquatable<GridLength>
    {
        public GridLength(double value) : this(value, GridUnitType.Absolute) { }

        /// <summary>
        /// Any value is accepted in this stub, negative or NaN included; MAUI's GridLength throws
        /// an ArgumentException for those.
        /// </summary>
        public GridLength(double value, GridUnitType type)
        {
            Value = value;
            GridUnitType = type;
        }

        public double Value { get; }
        public GridUnitType GridUnitType { get; }
        public bool IsAbsolute => GridUnitType == GridUnitType.Absolute;
        public bool IsAuto => GridUnitType == GridUnitType.Auto;
        public bool IsStar => GridUnitType == GridUnitType.Star;

        public static GridLength Auto => new GridLength(1, GridUnitType.Auto);
        public static GridLength Star => new GridLength(1, GridUnitType.Star);

        public static implicit operator GridLength(double absoluteValue) => new GridLength(absoluteValue);

        public bool Equals(GridLength other) => Value == other.Value && GridUnitType == other.GridUnitType;
        public override bool Equals(object obj) => obj is GridLength g && Equals(g);
        public override int GetHashCode() => HashCode.Combine(Value, GridUnitType);
        public static bool operator ==(GridLength left, GridLength right) => left.Equals(right);
        public static bool operator !=(GridLength left, GridLength right) => !left.Equals(right);
        public override string ToString() => IsAuto ? "Auto" : IsStar ? Value.ToString(CultureInfo.InvariantCulture) + "*" : Value.ToString(CultureInfo.InvariantCulture);

        // "Auto", "*", "35*" or "100".
        public static GridLength Parse(string text)
        {
            text = text.Trim();
            if (text.Equals("Auto", StringComparison.OrdinalIgnoreCase)) return Auto;
            if (text.EndsWith("*", StringComparison.Ordinal))
            {
                string number = text.Substring(0, text.Length - 1);
                return new GridLength(number.Length == 0 ? 1 : double.Parse(number, NumberStyles.Number, CultureInfo.InvariantCulture), GridUnitType.Star);
            }
            return new GridLength(double.Parse(text, NumberStyles.Number, CultureInfo.InvariantCulture));
        }
    }

    public sealed class GridLengthTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            => value is string s ? GridLength.Parse(s) : base.ConvertFrom(context, culture, value);
    }
}
