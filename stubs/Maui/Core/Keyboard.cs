// Stand-in for Microsoft.Maui.Keyboard (Microsoft.Maui.Core): the kind of keyboard an input asks for.
using System.ComponentModel;
using System.Globalization;

namespace Microsoft.Maui
{
    [TypeConverter(typeof(KeyboardTypeConverter))]
    public class Keyboard
    {
        readonly string name;

        Keyboard(string name) => this.name = name;

        public static Keyboard Default { get; } = new Keyboard(nameof(Default));
        public static Keyboard Plain { get; } = new Keyboard(nameof(Plain));
        public static Keyboard Chat { get; } = new Keyboard(nameof(Chat));
        public static Keyboard Email { get; } = new Keyboard(nameof(Email));
        public static Keyboard Numeric { get; } = new Keyboard(nameof(Numeric));
        public static Keyboard Telephone { get; } = new Keyboard(nameof(Telephone));
        public static Keyboard Text { get; } = new Keyboard(nameof(Text));
        public static Keyboard Url { get; } = new Keyboard(nameof(Url));

        public override string ToString() => name;

        internal static Keyboard FromName(string text)
            => typeof(Keyboard).GetProperty(text.Trim(), System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)?.GetValue(null) as Keyboard
               ?? throw new FormatException($"Cannot convert \"{text}\" into Keyboard.");
    }

    public sealed class KeyboardTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            => value is string s ? Keyboard.FromName(s) : base.ConvertFrom(context, culture, value);
    }
}
