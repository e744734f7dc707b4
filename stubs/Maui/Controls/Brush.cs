// Stand-in for Microsoft.Maui.Controls.Brush and SolidColorBrush.
using System.ComponentModel;
using System.Globalization;

namespace Microsoft.Maui.Controls
{
    [TypeConverter(typeof(BrushTypeConverter))]
    public abstract class Brush : Element
    {
        public static Brush Default => null;
        public static SolidColorBrush Transparent => new SolidColorBrush(Colors.Transparent);
        public static SolidColorBrush Black => new SolidColorBrush(Colors.Black);
        public static SolidColorBrush White => new SolidColorBrush(Colors.White);
        public static SolidColorBrush Red => new SolidColorBrush(Colors.Red);
        public static SolidColorBrush Green => new SolidColorBrush(Colors.Green);
        public static SolidColorBrush Gray => new SolidColorBrush(Colors.Gray);

        public abstract bool IsEmpty { get; }

        public static implicit operator Brush(Color color) => color == null ? null : new SolidColorBrush(color);
    }

    public class SolidColorBrush : Brush
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(SolidColorBrush), null);

        public SolidColorBrush() { }

        public SolidColorBrush(Color color) => Color = color;

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public override bool IsEmpty => Color == null;

        public override bool Equals(object obj) => obj is SolidColorBrush other && Equals(Color, other.Color);
        public override int GetHashCode() => Color?.GetHashCode() ?? 0;
        public override string ToString() => Color?.ToArgbHex() ?? string.Empty;
    }

    public sealed class BrushTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        /// <summary>
        /// Every string becomes a SolidColorBrush through Color.Parse in this stub, while MAUI's
        /// BrushTypeConverter also reads linear-gradient and radial-gradient strings into gradient
        /// brushes.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            => value is string s ? new SolidColorBrush(Color.Parse(s.Trim())) : base.ConvertFrom(context, culture, value);
    }
}
