// Stand-in for the type converters of the MAUI XAML parser: attribute text (and values of other types) turned into
// the type of the property that they set: numbers, bool, enums, Type, BindableProperty, Color, Brush, Thickness,
// GridLength, row and column definitions, LayoutOptions, CornerRadius, shapes ("RoundRectangle 16"), Keyboard,
// named font sizes, and whatever a type's Parse, TypeConverter, implicit conversion or static member offers.
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace Microsoft.Maui.Controls.Xaml
{
    internal sealed partial class XamlLoader
    {
        /// <summary>
        /// These sizes are fixed numbers here; in MAUI a named font size comes from the platform
        /// and can differ by platform and idiom.
        /// </summary>
        static readonly Dictionary<string, double> NamedFontSizes = new(StringComparer.OrdinalIgnoreCase)
        {
            { "Default", 14 }, { "Micro", 12 }, { "Small", 14 }, { "Medium", 17 }, { "Large", 22 },
            { "Body", 14 }, { "Header", 46 }, { "Title", 28 }, { "Subtitle", 20 }, { "Caption", 12 },
        };

        object ConvertTo(object value, Type type, IXmlLineInfo info, Frame frame)
        {
            if (type == null || type == typeof(object) || value == null)
                return value;
            if (type.IsInstanceOfType(value))
                return value;
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value))
                return value;
            try
            {
                if (value is string text)
                    return FromString(text, target, info, frame);
                if (value is Color color && IsBrushType(target))
                    return MakeBrush(color, info);
                if (ValueConversion.TryConvert(value, type, out var converted))
                    return converted;
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException || ex is TargetInvocationException)
            {
                throw Error($"cannot convert \"{value}\" to {type.Name}: {(ex as TargetInvocationException)?.InnerException?.Message ?? ex.Message}", info, ex);
            }
            throw Error($"cannot convert {value.GetType().Name} \"{value}\" to {type.Name}", info);
        }

        object FromString(string text, Type type, IXmlLineInfo info, Frame frame)
        {
            if (type == typeof(string)) return text;
            string s = text.Trim();
            var invariant = CultureInfo.InvariantCulture;
            if (type == typeof(bool)) return bool.Parse(s);
            if (type.IsEnum) return Enum.Parse(type, s.Replace('|', ','), ignoreCase: true);
            if (type == typeof(double))
            {
                if (double.TryParse(s, NumberStyles.Float, invariant, out var d)) return d;
                if (NamedFontSizes.TryGetValue(s, out d)) return d;
                return double.Parse(s, NumberStyles.Float, invariant);
            }
            if (type.IsPrimitive || type == typeof(decimal))
                return Convert.ChangeType(s, type, invariant);
            if (type == typeof(Type)) return ResolveTypeName(s, ContextElement(info), info);
            if (type == typeof(BindableProperty)) return ResolveBindableProperty(s, frame, info);
            if (type == typeof(Color)) return ParseColor(s, info);
            // Only a color becomes a SolidColorBrush here; MAUI's brush converter also reads
            // gradient text such as linear-gradient(...).
            if (IsBrushType(type)) return MakeBrush(ParseColor(s, info), info);
            if (type == typeof(TimeSpan)) return TimeSpan.Parse(s, invariant);
            if (type == typeof(DateTime)) return DateTime.Parse(s, invariant);
            if (type == typeof(Uri)) return new Uri(s, UriKind.RelativeOrAbsolute);
            if (type.FullName == "Microsoft.Maui.Thickness") return ParseThickness(type, s);
            if (IsDefinitionCollection(type, out var definitionType, out var lengthProperty))
                return ParseDefinitions(type, definitionType, lengthProperty, s, info, frame);
            if (type.IsInterface || type.IsAbstract)
            {
                // "RoundRectangle 16": a type that fits the property, with its CornerRadius.
                var shape = ParseShape(s, type, info, frame);
                if (shape != null) return shape;
            }

            var parse = type.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(string), typeof(IFormatProvider) }, null);
            if (parse != null && parse.ReturnType == type) return parse.Invoke(null, new object[] { s, invariant });
            parse = type.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(string) }, null);
            if (parse != null && parse.ReturnType == type) return parse.Invoke(null, new object[] { s });

            var converter = TypeDescriptor.GetConverter(type);
            if (converter != null && converter.GetType() != typeof(TypeConverter) && converter.CanConvertFrom(typeof(string)))
                return converter.ConvertFromInvariantString(s);

            var implicitOp = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == type && m.GetParameters()[0].ParameterType == typeof(string));
            if (implicitOp != null) return implicitOp.Invoke(null, new object[] { text });

            // LayoutOptions.Center, Keyboard.Numeric, ...
            const BindingFlags statics = BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase | BindingFlags.FlattenHierarchy;
            var field = type.GetField(s, statics);
            if (field != null && type.IsAssignableFrom(field.FieldType)) return field.GetValue(null);
            var property = type.GetProperty(s, statics);
            if (property != null && type.IsAssignableFrom(property.PropertyType)) return property.GetValue(null);

            var ctor = type.GetConstructor(new[] { typeof(string) });
            if (ctor != null) return ctor.Invoke(new object[] { text });

            throw Error($"cannot convert \"{text}\" to {type.Name}", info);
        }

        static XElement ContextElement(IXmlLineInfo info) => info as XElement ?? (info as XAttribute)?.Parent;

        // "Transparent", "Gray", "#D1D5DB", "#80000000" (ARGB), "rgb(...)".
        Color ParseColor(string s, IXmlLineInfo info)
        {
            if (s.StartsWith("#", StringComparison.Ordinal))
                return Color.FromArgb(s);
            var named = typeof(Colors).GetField(s, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (named != null) return (Color)named.GetValue(null);
            if (Color.TryParse(s, out var parsed)) return parsed;
            throw Error($"\"{s}\" is not a color", info);
        }

        static bool IsBrushType(Type type) => type.FullName == "Microsoft.Maui.Controls.Brush" || type.FullName == "Microsoft.Maui.Controls.SolidColorBrush";

        object MakeBrush(Color color, IXmlLineInfo info)
        {
            var brushType = typeof(BindableObject).Assembly.GetType("Microsoft.Maui.Controls.SolidColorBrush")
                ?? throw Error("SolidColorBrush is not defined", info);
            return Activator.CreateInstance(brushType, color);
        }

        // "10", "10,20" (horizontal, vertical), "0, 12", "0,0,8,0" (left, top, right, bottom).
        static object ParseThickness(Type type, string s)
        {
            var parts = s.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => double.Parse(p, NumberStyles.Float, CultureInfo.InvariantCulture)).ToArray();
            double[] ltrb = parts.Length switch
            {
                1 => new[] { parts[0], parts[0], parts[0], parts[0] },
                2 => new[] { parts[0], parts[1], parts[0], parts[1] },
                4 => parts,
                _ => throw new FormatException($"\"{s}\" is not a Thickness"),
            };
            return Activator.CreateInstance(type, ltrb[0], ltrb[1], ltrb[2], ltrb[3]);
        }

        // RowDefinitionCollection / ColumnDefinitionCollection: a collection of items that have a GridLength.
        static bool IsDefinitionCollection(Type type, out Type definitionType, out PropertyInfo lengthProperty)
        {
            definitionType = null;
            lengthProperty = null;
            if (!typeof(IEnumerable).IsAssignableFrom(type) || type.IsInterface || type.IsAbstract) return false;
            var add = type.GetMethods().FirstOrDefault(m => m.Name == "Add" && m.GetParameters().Length == 1);
            if (add == null) return false;
            definitionType = add.GetParameters()[0].ParameterType;
            lengthProperty = definitionType.GetProperties().FirstOrDefault(p => p.PropertyType == typeof(GridLength) && p.CanWrite);
            return lengthProperty != null;
        }

        object ParseDefinitions(Type collectionType, Type definitionType, PropertyInfo lengthProperty, string s, IXmlLineInfo info, Frame frame)
        {
            var collection = Activator.CreateInstance(collectionType);
            var add = collectionType.GetMethods().First(m => m.Name == "Add" && m.GetParameters().Length == 1);
            foreach (var part in s.Split(','))
            {
                var length = (GridLength)ConvertTo(part.Trim(), typeof(GridLength), info, frame);
                var definition = Activator.CreateInstance(definitionType);
                lengthProperty.SetValue(definition, length);
                add.Invoke(collection, new[] { definition });
            }
            return collection;
        }

        // "RoundRectangle 16", "Rectangle", "Ellipse": a MAUI type that fits the property, its CornerRadius from the rest.
        object ParseShape(string s, Type type, IXmlLineInfo info, Frame frame)
        {
            int space = s.IndexOf(' ');
            string name = space < 0 ? s : s.Substring(0, space);
            string rest = space < 0 ? "" : s.Substring(space + 1).Trim();
            var shapeType = XamlTypeResolver.Resolve(XamlTypeResolver.MauiUri, name, null);
            if (shapeType == null || !type.IsAssignableFrom(shapeType) || shapeType.IsAbstract) return null;
            var shape = Activator.CreateInstance(shapeType);
            if (rest.Length > 0)
            {
                var member = FindMember(shapeType, "CornerRadius")
                    ?? throw Error($"{shapeType.Name} takes no \"{rest}\"", info);
                Assign(shape, member, rest, info, frame);
            }
            return shape;
        }

        // Setter Property="TextColor" (against the TargetType of the Style or trigger around it) or "Grid.Row".
        BindableProperty ResolveBindableProperty(string s, Frame frame, IXmlLineInfo info)
        {
            var element = ContextElement(info);
            int dot = s.LastIndexOf('.');
            Type owner;
            string name;
            if (dot >= 0)
            {
                owner = ResolveTypeName(s.Substring(0, dot), element, info);
                name = s.Substring(dot + 1);
            }
            else
            {
                owner = null;
                for (var f = frame; f != null && owner == null; f = f.Parent)
                {
                    if (f.Instance is Setter) continue;
                    owner = f.Instance?.GetType().GetProperty("TargetType", typeof(Type))?.GetValue(f.Instance) as Type;
                }
                if (owner == null)
                    throw Error($"property \"{s}\" has no TargetType to belong to", info);
                name = s;
            }
            return FindBindableProperty(owner, name) ?? throw Error($"{owner.Name} has no bindable property \"{name}\"", info);
        }
    }
}
