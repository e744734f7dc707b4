// Stand-in for Microsoft.Maui.Controls.Label and FontSizeConverter.
using System.ComponentModel;
using System.Globalization;

namespace Microsoft.Maui.Controls
{
    [ContentProperty(nameof(Text))]
    public class Label : TextStyleView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Label), null);
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(Label), TextAlignment.Start);
        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(Label), TextAlignment.Start);
        public static readonly BindableProperty LineBreakModeProperty = BindableProperty.Create(nameof(LineBreakMode), typeof(LineBreakMode), typeof(Label), LineBreakMode.WordWrap);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Label), default(Thickness));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public TextAlignment HorizontalTextAlignment
        {
            get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty);
            set => SetValue(HorizontalTextAlignmentProperty, value);
        }

        public TextAlignment VerticalTextAlignment
        {
            get => (TextAlignment)GetValue(VerticalTextAlignmentProperty);
            set => SetValue(VerticalTextAlignmentProperty, value);
        }

        public LineBreakMode LineBreakMode
        {
            get => (LineBreakMode)GetValue(LineBreakModeProperty);
            set => SetValue(LineBreakModeProperty, value);
        }

        public Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }
    }

    // Font sizes by name ("Small", "Large", ...) or number.
    public sealed class FontSizeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is not string s) return base.ConvertFrom(context, culture, value);
            s = s.Trim();
            if (double.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out double size)) return size;
            if (s.StartsWith("NamedSize.", StringComparison.Ordinal)) s = s.Substring("NamedSize.".Length);
            if (Enum.TryParse<NamedSize>(s, true, out var named)) return GetFontSize(named);
            throw new FormatException($"Cannot convert \"{s}\" into a font size.");
        }

        /// <summary>
        /// Each name maps to a fixed number here, while MAUI takes named sizes from the platform,
        /// so they can differ by device. "Small" gives 12 here, and every name not listed gives 14.
        /// </summary>
        internal static double GetFontSize(NamedSize size) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small => 12,
            NamedSize.Caption => 12,
            NamedSize.Medium => 16,
            NamedSize.Subtitle => 16,
            NamedSize.Large => 20,
            NamedSize.Header => 20,
            NamedSize.Title => 24,
            _ => 14,
        };
    }
}
