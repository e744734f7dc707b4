// Stand-in for Microsoft.Maui.Controls.Shapes.Shape and RoundRectangle (drawing is the renderer's).
using System.ComponentModel;
using System.Globalization;

namespace Microsoft.Maui.Graphics
{
    // Stand-in for Microsoft.Maui.Graphics.IShape (Microsoft.Maui.Core): the outline of a border.
    public interface IShape
    {
    }
}

namespace Microsoft.Maui.Controls.Shapes
{
    /// <summary>
    /// This Shape has no Fill, Stroke or geometry properties, unlike MAUI's Shape. The IShape it
    /// implements also declares no path method.
    /// </summary>
    public abstract class Shape : View, IShape
    {
    }

    public sealed class RoundRectangle : Shape
    {
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(RoundRectangle), new CornerRadius());

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }
    }

    public sealed class Rectangle : Shape
    {
    }

    // "Rectangle" or "RoundRectangle 16" / "RoundRectangle 16,16,16,16".
    public sealed class StrokeShapeTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is not string s) return base.ConvertFrom(context, culture, value);
            s = s.Trim();
            if (s.StartsWith("RoundRectangle", StringComparison.Ordinal))
            {
                string radius = s.Substring("RoundRectangle".Length).Trim();
                return new RoundRectangle { CornerRadius = radius.Length == 0 ? new CornerRadius() : CornerRadius.Parse(radius) };
            }
            if (s == "Rectangle") return new Rectangle();
            // Any other shape text throws here. MAUI's converter also accepts shapes such as
            // Ellipse, Line, Path and Polygon.
            throw new FormatException($"Cannot convert \"{s}\" into IShape.");
        }
    }
}
