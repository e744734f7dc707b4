// Stand-in for the markup extensions of the MAUI XAML parser: Binding, StaticResource, x:Static, x:Reference,
// x:Type, x:Null, RelativeSource, AppThemeBinding (the value of the application's theme, Light by default), OnPlatform, OnIdiom, TemplateBinding, and the
// program's own IMarkupExtension classes.
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Maui.Devices;

namespace Microsoft.Maui.Controls.Xaml
{
    internal sealed partial class XamlLoader
    {
        // An attribute's text: a markup extension is evaluated, anything else stays text (converted where it is set).
        object EvaluateText(string text, object target, Member member, XElement element, Frame frame, IXmlLineInfo info = null)
        {
            info ??= element;
            if (!MarkupExtensionParser.IsMarkupExtension(text))
                return MarkupExtensionParser.Unescape(text);
            MarkupNode node;
            try
            {
                node = MarkupExtensionParser.Parse(text);
            }
            catch (FormatException ex)
            {
                throw Error(ex.Message, info, ex);
            }
            return Evaluate(node, target, member, element, frame, info);
        }

        object EvaluateArgument(object argument, object target, Member member, XElement element, Frame frame, IXmlLineInfo info)
            => argument is MarkupNode node ? Evaluate(node, target, member, element, frame, info) : argument;

        object Evaluate(MarkupNode node, object target, Member member, XElement element, Frame frame, IXmlLineInfo info)
        {
            string xmlns = NamespaceOf(node.Prefix, element, info);
            object First(string key) => node.Positional.Count > 0 ? node.Positional[0] : node.Get(key);
            string Text(string key) => EvaluateArgument(First(key), target, member, element, frame, info) as string;

            if (XamlTypeResolver.IsX(xmlns))
            {
                switch (node.Name)
                {
                    case "Null": return null;
                    case "Static": return StaticMember(Text("Member"), element, info);
                    case "Type": return ResolveTypeName(Text("TypeName"), element, info);
                    case "Reference": return Reference(Text("Name"), info);
                }
                throw Error($"markup extension \"{node.QualifiedName}\" is not defined", info);
            }
            if (xmlns == XamlTypeResolver.MauiUri)
            {
                switch (node.Name)
                {
                    case "Binding": return MakeBinding(node, target, member, element, frame, info);
                    case "TemplateBinding":
                    {
                        var binding = MakeBinding(node, target, member, element, frame, info);
                        binding.Source = RelativeBindingSource.TemplatedParent;
                        return binding;
                    }
                    case "StaticResource":
                    // DynamicResource is looked up once, like StaticResource, so the property
                    // keeps that value; in MAUI it follows later changes to the resource.
                    case "DynamicResource":
                        return LookupResource(Text("Key"), frame, info);
                    case "RelativeSource": return MakeRelativeSource(node, target, member, element, frame, info);
                    // The value for the theme at load time is picked once and set as a plain
                    // value; in MAUI an AppThemeBinding changes the property again when the
                    // application's theme changes.
                    case "AppThemeBinding": return Choice(node, ThemeKeys(), target, member, element, frame, info);
                    case "OnPlatform": return Choice(node, PlatformKeys(), target, member, element, frame, info);
                    case "OnIdiom": return Choice(node, new[] { DeviceInfo.Idiom.ToString(), "Default" }, target, member, element, frame, info);
                }
            }
            return CustomExtension(node, xmlns, target, member, element, frame, info);
        }

        string NamespaceOf(string prefix, XElement element, IXmlLineInfo info)
        {
            var ns = prefix == null ? element.GetDefaultNamespace() : element.GetNamespaceOfPrefix(prefix);
            if (ns == null)
                throw Error($"XML namespace prefix \"{prefix}\" is not declared", info);
            return ns.NamespaceName;
        }

        Binding MakeBinding(MarkupNode node, object target, Member member, XElement element, Frame frame, IXmlLineInfo info)
        {
            var binding = new Binding();
            if (node.Positional.Count > 0)
                binding.Path = (string)EvaluateArgument(node.Positional[0], target, member, element, frame, info);
            foreach (var pair in node.Named)
            {
                object value = EvaluateArgument(pair.Value, target, member, element, frame, info);
                switch (pair.Key)
                {
                    case "Path": binding.Path = (string)value; break;
                    case "Mode": binding.Mode = (BindingMode)ConvertTo(value, typeof(BindingMode), info, frame); break;
                    case "Converter":
                        binding.Converter = value as IValueConverter
                            ?? throw Error($"Converter of the binding is {value?.GetType().Name ?? "null"}, not an IValueConverter", info);
                        break;
                    case "ConverterParameter": binding.ConverterParameter = value; break;
                    case "StringFormat": binding.StringFormat = (string)value; break;
                    case "Source": binding.Source = value; break;
                    case "FallbackValue": binding.FallbackValue = value; break;
                    case "TargetNullValue": binding.TargetNullValue = value; break;
                    case "UpdateSourceEventName": binding.UpdateSourceEventName = (string)value; break;
                    default: throw Error($"Binding has no property \"{pair.Key}\"", info);
                }
            }
            return binding;
        }

        RelativeBindingSource MakeRelativeSource(MarkupNode node, object target, Member member, XElement element, Frame frame, IXmlLineInfo info)
        {
            string modeText = node.Positional.Count > 0 ? (string)node.Positional[0] : EvaluateArgument(node.Get("Mode"), target, member, element, frame, info) as string;
            var ancestorType = EvaluateArgument(node.Get("AncestorType"), target, member, element, frame, info);
            if (ancestorType is string typeName) ancestorType = ResolveTypeName(typeName, element, info);
            var levelText = EvaluateArgument(node.Get("AncestorLevel"), target, member, element, frame, info);
            int level = levelText == null ? 1 : (int)ConvertTo(levelText, typeof(int), info, frame);
            var mode = modeText == null ? RelativeBindingSourceMode.FindAncestor
                : (RelativeBindingSourceMode)ConvertTo(modeText, typeof(RelativeBindingSourceMode), info, frame);
            if (mode == RelativeBindingSourceMode.Self) return RelativeBindingSource.Self;
            if (mode == RelativeBindingSourceMode.TemplatedParent) return RelativeBindingSource.TemplatedParent;
            return new RelativeBindingSource(mode, (Type)ancestorType, level);
        }

        // The application's theme (Light unless the program asks for Dark), then Default.
        static string[] ThemeKeys()
            => Application.Current?.RequestedTheme == AppTheme.Dark ? new[] { "Dark", "Default" } : new[] { "Light", "Default" };

        static string[] PlatformKeys()
        {
            string platform = DeviceInfo.Platform.ToString();
            return platform == "WinUI" ? new[] { "WinUI", "UWP", "Default" } : new[] { platform, "Default" };
        }

        // AppThemeBinding, OnPlatform, OnIdiom: the first of the keys that is given (only that one is evaluated).
        object Choice(MarkupNode node, string[] keys, object target, Member member, XElement element, Frame frame, IXmlLineInfo info)
        {
            foreach (var key in keys)
                foreach (var pair in node.Named)
                {
                    var names = pair.Key.Split(',').Select(k => k.Trim());
                    if (names.Any(n => string.Equals(n, key, StringComparison.OrdinalIgnoreCase)))
                        return EvaluateArgument(pair.Value, target, member, element, frame, info);
                }
            return Unset;
        }

        // Element forms: <AppThemeBinding Light=".." />, <OnIdiom Desktop=".." />, with attributes or property elements.
        object ElementChoice(XElement element, Frame parent, string[] keys)
        {
            foreach (var key in keys)
            {
                var attribute = element.Attributes().FirstOrDefault(a => a.Name.Namespace == XNamespace.None && string.Equals(a.Name.LocalName, key, StringComparison.OrdinalIgnoreCase));
                if (attribute != null)
                    return EvaluateText(attribute.Value, null, null, element, parent, attribute);
                var property = element.Elements().FirstOrDefault(e => e.Name.LocalName.EndsWith("." + key, StringComparison.OrdinalIgnoreCase));
                if (property != null)
                {
                    var value = property.Elements().FirstOrDefault();
                    return value != null ? CreateValue(value, parent) : property.Value.Trim();
                }
            }
            return Unset;
        }

        // <OnPlatform x:TypeArguments="T" Default=".."><On Platform="WinUI, Android" Value=".." /></OnPlatform>
        object OnPlatformElement(XElement element, Frame parent)
        {
            var keys = PlatformKeys();
            foreach (var key in keys.Take(keys.Length - 1))
                foreach (var on in element.Elements().Where(e => e.Name.LocalName == "On"))
                {
                    var platforms = (on.Attribute("Platform")?.Value ?? "").Split(',').Select(p => p.Trim());
                    if (!platforms.Any(p => string.Equals(p, key, StringComparison.OrdinalIgnoreCase))) continue;
                    var valueAttribute = on.Attribute("Value");
                    if (valueAttribute != null) return EvaluateText(valueAttribute.Value, null, null, on, parent, valueAttribute);
                    var content = on.Elements().FirstOrDefault(e => !IsPropertyElement(e)) ?? on.Elements().FirstOrDefault()?.Elements().FirstOrDefault();
                    return content != null ? CreateValue(content, parent) : on.Value.Trim();
                }
            return ElementChoice(element, parent, new[] { "Default" });
        }

        // StaticResource: the resources of the element, of the elements around it in the XAML, then of the application.
        object LookupResource(string key, Frame frame, IXmlLineInfo info)
        {
            if (string.IsNullOrEmpty(key))
                throw Error("StaticResource without a key", info);
            for (var f = frame; f != null; f = f.Parent)
            {
                if (f.Instance is ResourceDictionary dictionary && dictionary.TryGetValue(key, out var value))
                    return value;
                if (f.Instance is IResourcesProvider provider && provider.IsResourcesCreated && provider.Resources.TryGetValue(key, out value))
                    return value;
            }
            var app = Application.Current;
            if (app != null && app.Resources.TryGetValue(key, out var appValue))
                return appValue;
            throw Error($"StaticResource key \"{key}\" is not defined (neither in the XAML's resources nor in Application.Current.Resources)", info);
        }

        // x:Static prefix:Type.Member: a static field, property, constant or enum value.
        object StaticMember(string text, XElement element, IXmlLineInfo info = null)
        {
            info ??= element;
            if (string.IsNullOrEmpty(text))
                throw Error("x:Static without a member", info);
            int dot = text.LastIndexOf('.');
            if (dot < 0)
                throw Error($"x:Static \"{text}\" names no type", info);
            var type = ResolveTypeName(text.Substring(0, dot), element, info);
            string name = text.Substring(dot + 1);
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy;
            var field = type.GetField(name, flags);
            if (field != null) return field.GetValue(null);
            var property = type.GetProperty(name, flags);
            if (property != null) return property.GetValue(null);
            throw Error($"x:Static member \"{name}\" is not defined on {type.FullName}", info);
        }

        // A type name as XAML writes it: "Label", "prefix:Name" or "prefix:Outer+Inner".
        Type ResolveTypeName(string text, XElement element, IXmlLineInfo info = null)
        {
            info ??= element;
            if (string.IsNullOrWhiteSpace(text))
                throw Error("type name missing", info);
            text = text.Trim();
            int colon = text.IndexOf(':');
            string prefix = colon < 0 ? null : text.Substring(0, colon);
            string name = colon < 0 ? text : text.Substring(colon + 1);
            string xmlns = NamespaceOf(prefix, element, info);
            var type = ResolveType(xmlns, name, info);
            if (type == null && name.Contains('.'))
            {
                // Nested type: Outer.Inner.
                var parts = name.Split('.');
                type = ResolveType(xmlns, parts[0], info);
                for (int i = 1; type != null && i < parts.Length; i++)
                    type = type.GetNestedType(parts[i], BindingFlags.Public | BindingFlags.NonPublic);
            }
            return type ?? throw Error($"type \"{text}\" is not defined ({Describe(xmlns)})", info);
        }

        // The program's own markup extensions, e.g. {definitions:Translate Text=key} or {definitions:Translate key}:
        // NameExtension (or Name), set from the named arguments and the [ContentProperty] for a positional one.
        object CustomExtension(MarkupNode node, string xmlns, object target, Member member, XElement element, Frame frame, IXmlLineInfo info)
        {
            var type = ResolveType(xmlns, node.Name + "Extension", info) ?? ResolveType(xmlns, node.Name, info)
                ?? throw Error($"markup extension \"{node.QualifiedName}\" is not defined (neither {node.Name}Extension nor {node.Name} in {Describe(xmlns)})", info);
            object extension;
            var positional = node.Positional.Select(p => EvaluateArgument(p, target, member, element, frame, info)).ToList();
            var content = type.GetCustomAttribute<ContentPropertyAttribute>(true);
            var ctor = positional.Count > 0 && content == null
                ? type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == positional.Count) : null;
            if (ctor != null)
                extension = ctor.Invoke(ctor.GetParameters().Select((p, i) => ConvertTo(positional[i], p.ParameterType, info, frame)).ToArray());
            else
            {
                extension = Activator.CreateInstance(type, nonPublic: true);
                if (positional.Count > 1 || (positional.Count == 1 && content == null))
                    throw Error($"{type.Name} takes no positional argument", info);
                if (positional.Count == 1)
                    Assign(extension, FindMember(type, content.Name) ?? throw Error($"content property \"{content.Name}\" of {type.Name} is not defined", info), positional[0], info, frame);
            }
            foreach (var pair in node.Named)
            {
                var m = FindMember(type, pair.Key) ?? throw Error($"{type.Name} has no property \"{pair.Key}\"", info);
                Assign(extension, m, EvaluateArgument(pair.Value, extension, m, element, frame, info), info, frame);
            }
            if (extension is IMarkupExtension markup)
                return ProvideValue(markup, target, member, info);
            if (extension is BindingBase)
                return extension;
            throw Error($"{type.FullName} is not a markup extension (IMarkupExtension)", info);
        }

        object ProvideValue(IMarkupExtension extension, object target, Member member, IXmlLineInfo info)
        {
            try
            {
                return extension.ProvideValue(new ServiceProvider(target, (object)member?.Property ?? member?.Clr, rootObject));
            }
            catch (Exception ex) when (!(ex is XamlParseException))
            {
                throw Error($"{extension.GetType().Name}.ProvideValue failed: {ex.Message}", info, ex);
            }
        }

        // What a markup extension may ask for: the object and property it sets, and the XAML's root object.
        sealed class ServiceProvider : IServiceProvider, IProvideValueTarget, IRootObjectProvider
        {
            public ServiceProvider(object targetObject, object targetProperty, object rootObject)
            {
                TargetObject = targetObject;
                TargetProperty = targetProperty;
                RootObject = rootObject;
            }

            public object TargetObject { get; }
            public object TargetProperty { get; }
            public object RootObject { get; }

            /// <summary>
            /// Only IProvideValueTarget and IRootObjectProvider are offered and any other request
            /// gives null, while the MAUI parser also supplies services such as IXamlTypeResolver
            /// and IXmlLineInfoProvider.
            /// </summary>
            public object GetService(Type serviceType)
                => serviceType == typeof(IProvideValueTarget) || serviceType == typeof(IRootObjectProvider) ? this : null;
        }
    }
}
