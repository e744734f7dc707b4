// Stand-in for the run-time XAML inflater of Microsoft.Maui.Controls (what XamlC compiles into InitializeComponent):
// builds the elements of a XAML text by reflection over the stand-in's and the program's types. Elements, attributes,
// content and property elements, attached properties, resources, templates, name scopes and event handlers are here;
// markup extensions in XamlLoader.Markup.cs, value conversions in XamlLoader.Values.cs.
using System.Collections;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Devices;

namespace Microsoft.Maui.Controls.Xaml
{
    internal sealed partial class XamlLoader
    {
        // The name scopes a XAML part sees: its own, then (inside a template) the scopes around it.
        sealed class Scope
        {
            public Scope(INameScope names, Scope parent)
            {
                Names = names;
                Parent = parent;
            }

            public INameScope Names { get; }
            public Scope Parent { get; }

            public object Find(string name)
            {
                for (var s = this; s != null; s = s.Parent)
                {
                    var found = s.Names.FindByName(name);
                    if (found != null) return found;
                }
                return null;
            }
        }

        // The objects around the one being built, as the XAML nests them (for StaticResource and Setter targets).
        sealed class Frame
        {
            public Frame(object instance, Frame parent)
            {
                Instance = instance;
                Parent = parent;
            }

            public object Instance { get; }
            public Frame Parent { get; }
        }

        // A member that an attribute or property element sets.
        sealed class Member
        {
            public string Name;
            public BindableProperty Property;
            public PropertyInfo Clr;
            public EventInfo Event;
            public MethodInfo AttachedSetter;
            public MethodInfo AttachedGetter;
            public bool IsAttached;

            public Type Type => Property?.ReturnType ?? Clr?.PropertyType ?? AttachedSetter?.GetParameters()[1].ParameterType;

            public object Read(object target)
            {
                if (Clr != null && Clr.CanRead && Clr.GetIndexParameters().Length == 0) return Clr.GetValue(target);
                if (Property != null && target is BindableObject b) return b.GetValue(Property);
                if (AttachedGetter != null) return AttachedGetter.Invoke(null, new[] { target });
                return null;
            }
        }

        // The value of an x:Reference whose name is not defined yet where it is used.
        sealed class PendingReference
        {
            public PendingReference(string name, IXmlLineInfo info)
            {
                Name = name;
                Info = info;
            }

            public string Name { get; }
            public IXmlLineInfo Info { get; }
        }

        // What OnPlatform, OnIdiom and AppThemeBinding give where no value applies: the property is left as it is.
        static readonly object Unset = new object();

        static readonly string[] IgnorableNamespaces =
        {
            "http://schemas.openxmlformats.org/markup-compatibility/2006",
            "http://schemas.microsoft.com/expression/blend/2008",
            "http://schemas.microsoft.com/dotnet/2021/maui/design",
        };

        readonly string file;
        readonly object rootObject;
        readonly Scope scope;
        readonly List<Action> pending = new();

        XamlLoader(string file, object rootObject, Scope scope)
        {
            this.file = file;
            this.rootObject = rootObject;
            this.scope = scope;
        }

        public static void Load(object view, string xaml, string file)
        {
            XDocument document;
            try
            {
                document = XDocument.Parse(xaml, LoadOptions.SetLineInfo);
            }
            catch (XmlException ex)
            {
                throw new XamlParseException($"{file}: the XAML is not well-formed: {ex.Message}", ex);
            }
            INameScope names = null;
            if (view is BindableObject bindable)
            {
                names = NameScope.GetNameScope(bindable);
                if (names == null)
                {
                    names = new NameScope();
                    NameScope.SetNameScope(bindable, names);
                }
            }
            var loader = new XamlLoader(file, view, new Scope(names ?? new NameScope(), null));
            loader.Populate(view, document.Root, null, null);
            loader.ResolvePending();
        }

        #region Elements

        // Builds the value of an element: an object of its type, set up from its attributes and content.
        object CreateValue(XElement element, Frame parent)
        {
            string ns = element.Name.NamespaceName;
            string local = element.Name.LocalName;
            if (XamlTypeResolver.IsX(ns))
                return CreateXValue(element, parent);
            if (ns == XamlTypeResolver.MauiUri)
            {
                switch (local)
                {
                    case "DataTemplate":
                    case "ControlTemplate":
                        return CreateTemplate(element, parent);
                    case "AppThemeBinding":
                        return ElementChoice(element, parent, ThemeKeys());
                    case "OnPlatform":
                        return OnPlatformElement(element, parent);
                    case "OnIdiom":
                        return ElementChoice(element, parent, new[] { DeviceInfo.Idiom.ToString(), "Default" });
                    case "StaticResource":
                    case "DynamicResource":
                        return LookupResource(XAttr(element, "Key") ?? element.Attribute("Key")?.Value ?? element.Value.Trim(), parent, element);
                }
            }

            var type = ResolveElementType(element);
            // <Color x:Key="..">#53565A</Color>, <x:Double>12</x:Double>: the text converted to the type.
            if (!element.HasElements && !string.IsNullOrWhiteSpace(element.Value) && type.GetCustomAttribute<ContentPropertyAttribute>(true) == null
                && element.Attributes().All(a => a.IsNamespaceDeclaration || XamlTypeResolver.IsX(a.Name.NamespaceName)))
            {
                var value = ConvertTo(element.Value, type, element, parent);
                string name = XAttr(element, "Name");
                if (name != null) Register(name, value, element);
                return value;
            }
            var instance = Instantiate(type, element, parent, out var consumed);
            Populate(instance, element, parent, consumed);
            return instance;
        }

        object CreateXValue(XElement element, Frame parent)
        {
            string local = element.Name.LocalName;
            switch (local)
            {
                case "Null":
                    return null;
                case "Static":
                    return StaticMember(element.Attribute("Member")?.Value ?? element.Value.Trim(), element);
                case "Type":
                    return ResolveTypeName(element.Attribute("TypeName")?.Value ?? element.Value.Trim(), element);
                case "Reference":
                    return Reference(element.Attribute("Name")?.Value ?? element.Value.Trim(), element);
                case "Array":
                {
                    var itemType = ResolveTypeName(element.Attribute("Type")?.Value, element);
                    var items = element.Elements().Select(e => ConvertTo(CreateValue(e, parent), itemType, e, parent)).ToList();
                    var array = Array.CreateInstance(itemType, items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    return array;
                }
            }
            var type = XamlTypeResolver.Resolve(element.Name.NamespaceName, local, null)
                ?? throw Error($"x:{local} is not a type or markup extension that the loader knows", element);
            return ConvertTo(element.Value, type, element, parent);
        }

        Type ResolveElementType(XElement element)
        {
            string local = element.Name.LocalName;
            var type = ResolveType(element.Name.NamespaceName, local, element);
            if (type == null)
                throw Error($"type \"{Qualified(element, element.Name)}\" is not defined ({Describe(element.Name.NamespaceName)})", element);
            return type;
        }

        Type ResolveType(string xmlns, string name, IXmlLineInfo info)
        {
            var hint = rootObject?.GetType().Assembly;
            var type = XamlTypeResolver.Resolve(xmlns, name, hint);
            if (type == null && xmlns.Length == 0)
                throw Error($"\"{name}\" has no XML namespace", info);
            return type;
        }

        // Creates the object of an element: through its parameterless constructor, its x:Arguments, or a
        // constructor whose parameters the element's attributes name (Style and DataTrigger take TargetType).
        object Instantiate(Type type, XElement element, Frame parent, out HashSet<XAttribute> consumed)
        {
            consumed = new HashSet<XAttribute>();
            var arguments = element.Elements().FirstOrDefault(e => XamlTypeResolver.IsX(e.Name.NamespaceName) && e.Name.LocalName == "Arguments");
            var constructors = type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            try
            {
                if (arguments != null)
                {
                    var values = arguments.Elements().Select(e => CreateValue(e, parent)).ToArray();
                    foreach (var ctor in constructors.Where(c => c.GetParameters().Length == values.Length))
                    {
                        var ps = ctor.GetParameters();
                        if (ps.Select((p, i) => values[i] == null || p.ParameterType.IsInstanceOfType(values[i])).All(ok => ok))
                            return ctor.Invoke(values);
                    }
                    foreach (var ctor in constructors.Where(c => c.GetParameters().Length == values.Length))
                    {
                        var ps = ctor.GetParameters();
                        return ctor.Invoke(ps.Select((p, i) => ConvertTo(values[i], p.ParameterType, arguments, parent)).ToArray());
                    }
                    throw Error($"{type.FullName} has no constructor for the {values.Length} x:Arguments", element);
                }
                if (type.IsValueType || constructors.Any(c => c.GetParameters().Length == 0))
                    return Activator.CreateInstance(type, nonPublic: true);

                // The constructor that takes the fewest of the attributes; the others are set as properties.
                foreach (var ctor in constructors.OrderBy(c => c.GetParameters().Length))
                {
                    var ps = ctor.GetParameters();
                    // Constructor parameters are matched to attributes by the parameters' own
                    // names, ignoring case, and any attribute whose value is a markup extension
                    // containing "Binding" rules that constructor out. MAUI instead uses
                    // constructors whose parameters carry the [Parameter] attribute and matches
                    // those parameters by the name that attribute gives.
                    var attrs = ps.Select(p => element.Attributes().FirstOrDefault(a => a.Name.Namespace == XNamespace.None
                        && string.Equals(a.Name.LocalName, p.Name, StringComparison.OrdinalIgnoreCase))).ToArray();
                    if (attrs.Any(a => a == null || MarkupExtensionParser.IsMarkupExtension(a.Value) && a.Value.Contains("Binding"))) continue;
                    var values = new object[ps.Length];
                    for (int i = 0; i < ps.Length; i++)
                    {
                        object raw = EvaluateText(attrs[i].Value, null, null, element, parent);
                        values[i] = ConvertTo(raw, ps[i].ParameterType, attrs[i], parent);
                        consumed.Add(attrs[i]);
                    }
                    return ctor.Invoke(values);
                }
            }
            catch (TargetInvocationException ex)
            {
                throw Error($"creating {type.FullName} failed: {ex.InnerException?.Message}", element, ex.InnerException);
            }
            throw Error($"{type.FullName} has no constructor that the XAML can call", element);
        }

        // Sets an object up from its element: x:Name, attributes, property elements and content.
        void Populate(object instance, XElement element, Frame parent, HashSet<XAttribute> consumed)
        {
            var frame = PopulateAttributes(instance, element, parent, consumed);

            Member content = null;
            int contentCount = 0;
            foreach (var node in element.Nodes())
            {
                if (node is XElement child)
                {
                    if (XamlTypeResolver.IsX(child.Name.NamespaceName) && child.Name.LocalName == "Arguments")
                        continue;
                    if (IsPropertyElement(child))
                    {
                        SetPropertyElement(instance, element, child, frame);
                        continue;
                    }
                    var value = CreateValue(child, frame);
                    AddContent(instance, element, child, value, frame, ref content, ref contentCount);
                }
                else if (node is XText text && !string.IsNullOrWhiteSpace(text.Value))
                    AddContent(instance, element, element, text.Value.Trim(), frame, ref content, ref contentCount);
            }
        }

        Frame PopulateAttributes(object instance, XElement element, Frame parent, HashSet<XAttribute> consumed)
        {
            var frame = new Frame(instance, parent);
            string name = XAttr(element, "Name");
            if (name != null)
                Register(name, instance, element);

            var attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration && (consumed == null || !consumed.Contains(a))).ToList();
            // A Setter's value is converted to the type of its property, so the property comes first.
            if (instance is Setter)
                attributes = attributes.OrderBy(a => a.Name.LocalName == "Property" ? 0 : 1).ToList();
            foreach (var attribute in attributes)
            {
                string ns = attribute.Name.NamespaceName;
                if (XamlTypeResolver.IsX(ns) || IgnorableNamespaces.Contains(ns))
                    continue;
                SetAttribute(instance, element, attribute, frame);
            }
            return frame;
        }

        void Register(string name, object instance, IXmlLineInfo info)
        {
            try
            {
                scope.Names.RegisterName(name, instance);
            }
            catch (ArgumentException)
            {
                throw Error($"x:Name \"{name}\" is given twice", info);
            }
            if (instance is Element element && element.StyleId == null)
                element.StyleId = name;
        }

        static bool IsPropertyElement(XElement element) => element.Name.LocalName.Contains('.');

        #endregion

        #region Members

        void SetAttribute(object instance, XElement element, XAttribute attribute, Frame frame)
        {
            string local = attribute.Name.LocalName;
            Member member;
            if (local.Contains('.'))
            {
                int dot = local.LastIndexOf('.');
                string ownerName = local.Substring(0, dot);
                string xmlns = attribute.Name.Namespace == XNamespace.None ? element.GetDefaultNamespace().NamespaceName : attribute.Name.NamespaceName;
                var owner = ResolveType(xmlns, ownerName, attribute)
                    ?? throw Error($"type \"{ownerName}\" of the attached property \"{local}\" is not defined ({Describe(xmlns)})", attribute);
                member = owner.IsInstanceOfType(instance) ? FindMember(instance.GetType(), local.Substring(dot + 1)) : FindAttached(owner, local.Substring(dot + 1));
            }
            else
                member = FindMember(instance.GetType(), local);
            if (member == null)
                throw Error($"{instance.GetType().Name} has no property or event \"{local}\"", attribute);

            if (member.Event != null)
            {
                AddEventHandler(instance, member.Event, attribute.Value, attribute);
                return;
            }
            if (instance is ResourceDictionary dictionary && local == nameof(ResourceDictionary.Source))
            {
                LoadSource(dictionary, attribute.Value, attribute, frame);
                return;
            }
            object value = EvaluateText(attribute.Value, instance, member, element, frame, attribute);
            Assign(instance, member, value, attribute, frame);
        }

        // <Owner.Property>: a property of the object (or an attached one), set to the element's value or filled
        // with its elements where the property holds a collection.
        void SetPropertyElement(object instance, XElement element, XElement propertyElement, Frame frame)
        {
            string local = propertyElement.Name.LocalName;
            int dot = local.LastIndexOf('.');
            string ownerName = local.Substring(0, dot);
            string propertyName = local.Substring(dot + 1);
            var owner = ResolveType(propertyElement.Name.NamespaceName, ownerName, propertyElement)
                ?? throw Error($"type \"{ownerName}\" of the property element <{local}> is not defined ({Describe(propertyElement.Name.NamespaceName)})", propertyElement);
            var member = owner.IsInstanceOfType(instance) ? FindMember(instance.GetType(), propertyName) : FindAttached(owner, propertyName);
            if (member == null || member.Event != null)
                throw Error($"{owner.Name} has no property \"{propertyName}\"", propertyElement);

            var children = propertyElement.Elements().ToList();
            if (children.Count == 0)
            {
                string text = propertyElement.Value.Trim();
                Assign(instance, member, text, propertyElement, frame);
                return;
            }
            var existing = member.Read(instance);
            bool collection = existing != null && IsCollection(existing) && !(existing is string);
            foreach (var child in children)
            {
                var value = CreateValue(child, frame);
                if (collection && (children.Count > 1 || !CanAssign(member, value)))
                    AddToCollection(existing, value, child, frame, instance);
                else if (children.Count > 1)
                    throw Error($"property \"{propertyName}\" takes one value, not {children.Count}", propertyElement);
                else
                    Assign(instance, member, value, child, frame);
            }
        }

        static bool CanAssign(Member member, object value)
        {
            if (value is BindingBase || value is PendingReference || value is IMarkupExtension) return true;
            bool settable = member.Property != null || member.AttachedSetter != null || (member.Clr != null && member.Clr.CanWrite);
            return settable && (value == null || member.Type.IsInstanceOfType(value) || value is string);
        }

        // Content of an element: its [ContentProperty], or the collection or dictionary that it is.
        void AddContent(object instance, XElement element, XElement child, object value, Frame frame, ref Member content, ref int count)
        {
            if (instance is ResourceDictionary dictionary)
            {
                AddResource(dictionary, value, child);
                return;
            }
            var attribute = instance.GetType().GetCustomAttribute<ContentPropertyAttribute>(true);
            if (attribute != null)
            {
                content ??= FindMember(instance.GetType(), attribute.Name)
                    ?? throw Error($"content property \"{attribute.Name}\" of {instance.GetType().Name} is not defined", element);
                count++;
                var existing = content.Read(instance);
                if (existing != null && IsCollection(existing) && !(existing is string) && !(count == 1 && CanAssign(content, value) && !(value is string) && content.Type.IsInstanceOfType(value)))
                {
                    AddToCollection(existing, value, child, frame, instance);
                    return;
                }
                if (count > 1)
                    throw Error($"{instance.GetType().Name} takes one content element ({content.Name})", child);
                Assign(instance, content, value, child, frame);
                return;
            }
            if (IsCollection(instance))
            {
                AddToCollection(instance, value, child, frame, instance);
                return;
            }
            throw Error($"{instance.GetType().Name} takes no content", child);
        }

        static bool IsCollection(object value)
            => value is IList || value is ResourceDictionary || value.GetType().GetMethods().Any(m => m.Name == "Add" && m.GetParameters().Length == 1 && !m.IsStatic);

        void AddToCollection(object collection, object value, XElement child, Frame frame, object owner)
        {
            if (collection is ResourceDictionary dictionary)
            {
                AddResource(dictionary, value, child);
                return;
            }
            if (value is IMarkupExtension extension && !(value is BindingBase))
                value = ProvideValue(extension, owner, null, child);
            if (value is PendingReference reference)
            {
                pending.Add(() => AddToCollection(collection, ResolveReference(reference), child, frame, owner));
                return;
            }
            var add = collection.GetType().GetMethods()
                .Where(m => m.Name == "Add" && !m.IsStatic && m.GetParameters().Length == 1)
                .OrderBy(m => m.GetParameters()[0].ParameterType == typeof(object) ? 1 : 0)
                .FirstOrDefault(m => value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
                ?? collection.GetType().GetMethods().FirstOrDefault(m => m.Name == "Add" && !m.IsStatic && m.GetParameters().Length == 1);
            try
            {
                if (add != null)
                    add.Invoke(collection, new[] { ConvertTo(value, add.GetParameters()[0].ParameterType, child, frame) });
                else
                    ((IList)collection).Add(value);
            }
            catch (TargetInvocationException ex)
            {
                throw Error($"adding {value?.GetType().Name ?? "null"} to {collection.GetType().Name} failed: {ex.InnerException?.Message}", child, ex.InnerException);
            }
        }

        void AddResource(ResourceDictionary dictionary, object value, XElement child)
        {
            string key = XAttr(child, "Key");
            try
            {
                if (key != null)
                    dictionary.Add(key, value);
                else if (value is Style style)
                    dictionary.Add(style);
                else if (value is ResourceDictionary merged)
                    dictionary.MergedDictionaries.Add(merged);
                else
                    throw Error($"resource {value?.GetType().Name} has no x:Key", child);
            }
            catch (ArgumentException)
            {
                throw Error($"resource key \"{key}\" is given twice", child);
            }
        }

        // <ResourceDictionary Source="Resources/Styles/Colors.xaml" />: the dictionary takes the resources of that
        // XAML of the program (its class where it has an x:Class, else its text embedded under its path).
        void LoadSource(ResourceDictionary dictionary, string source, IXmlLineInfo info, Frame frame)
        {
            var assembly = rootObject?.GetType().Assembly ?? throw Error("ResourceDictionary Source without a program assembly", info);
            string directory = file.Contains('/') ? file.Substring(0, file.LastIndexOf('/')) : "";
            var parts = new List<string>();
            foreach (var part in ((source.StartsWith("/", StringComparison.Ordinal) ? "" : directory + "/") + source).Split('/', '\\'))
            {
                if (part.Length == 0 || part == ".") continue;
                if (part == ".." && parts.Count > 0) parts.RemoveAt(parts.Count - 1);
                else parts.Add(part);
            }
            string path = string.Join("/", parts);
            dictionary.Source = new Uri(source, UriKind.RelativeOrAbsolute);
            var id = assembly.GetCustomAttributes<XamlResourceIdAttribute>().FirstOrDefault(a => a.Path == path);
            if (id != null)
            {
                dictionary.MergedDictionaries.Add((ResourceDictionary)Activator.CreateInstance(id.Type));
                return;
            }
            using var stream = assembly.GetManifestResourceStream(path)
                ?? throw Error($"ResourceDictionary Source \"{source}\" names no XAML of the program ({path})", info);
            using var reader = new StreamReader(stream);
            var document = XDocument.Parse(reader.ReadToEnd(), LoadOptions.SetLineInfo);
            var loader = new XamlLoader(path, rootObject, new Scope(new NameScope(), null));
            // Its StaticResources also find what the dictionaries around it hold (Styles.xaml uses Colors.xaml).
            loader.Populate(dictionary, document.Root, frame.Parent, null);
            loader.ResolvePending();
        }

        // The property, bindable property or event "name" of a type.
        static Member FindMember(Type type, string name)
        {
            var member = new Member { Name = name };
            // Walking the types one by one finds the nearest of members that hide others ("new").
            for (var t = type; t != null && member.Event == null; t = t.BaseType)
                member.Event = t.GetEvent(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (member.Event != null) return member;
            member.Property = FindBindableProperty(type, name);
            for (var t = type; t != null && member.Clr == null; t = t.BaseType)
                member.Clr = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            return member.Property != null || member.Clr != null ? member : null;
        }

        static BindableProperty FindBindableProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var field = t.GetField(name + "Property", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (field != null && typeof(BindableProperty).IsAssignableFrom(field.FieldType))
                    return (BindableProperty)field.GetValue(null);
            }
            return null;
        }

        // An attached property: Owner.NameProperty, or the static Owner.SetName(target, value).
        static Member FindAttached(Type owner, string name)
        {
            var member = new Member { Name = owner.Name + "." + name, IsAttached = true };
            member.Property = FindBindableProperty(owner, name);
            member.AttachedSetter = owner.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m => m.Name == "Set" + name && m.GetParameters().Length == 2);
            member.AttachedGetter = owner.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m => m.Name == "Get" + name && m.GetParameters().Length == 1);
            return member.Property != null || member.AttachedSetter != null ? member : null;
        }

        // Sets a member to a value: a binding is bound, a pending x:Reference waits for the end of the XAML,
        // anything else is converted to the member's type.
        void Assign(object instance, Member member, object value, IXmlLineInfo info, Frame frame)
        {
            if (value == Unset) return;
            if (value is IMarkupExtension extension && !(value is BindingBase))
                value = ProvideValue(extension, instance, member, info);
            if (value is PendingReference reference)
            {
                pending.Add(() => Assign(instance, member, ResolveReference(reference), info, frame));
                return;
            }
            if (value is Binding binding && binding.Source is PendingReference sourceReference)
            {
                pending.Add(() =>
                {
                    binding.Source = ResolveReference(sourceReference);
                    Assign(instance, member, binding, info, frame);
                });
                return;
            }
            try
            {
                if (value is BindingBase bindingBase && !typeof(BindingBase).IsAssignableFrom(member.Type))
                {
                    if (member.Property != null && instance is BindableObject bindable)
                        bindable.SetBinding(member.Property, bindingBase);
                    else
                        throw Error($"\"{member.Name}\" of {instance.GetType().Name} is not a bindable property and takes no binding", info);
                    return;
                }
                var type = member.Type;
                if (instance is Setter setter && member.Name == nameof(Setter.Value) && setter.Property != null && !(value is BindingBase))
                    type = setter.Property.ReturnType;
                var converted = ConvertTo(value, type, info, frame);
                if (member.Property != null && instance is BindableObject target)
                    target.SetValue(member.Property, converted);
                else if (member.Clr != null && member.Clr.CanWrite)
                    member.Clr.SetValue(instance, converted);
                else if (member.AttachedSetter != null)
                    member.AttachedSetter.Invoke(null, new[] { instance, converted });
                else
                    throw Error($"\"{member.Name}\" of {instance.GetType().Name} cannot be set", info);
            }
            catch (TargetInvocationException ex)
            {
                throw Error($"setting \"{member.Name}\" of {instance.GetType().Name} failed: {ex.InnerException?.Message}", info, ex.InnerException);
            }
            catch (ArgumentException ex)
            {
                throw Error($"setting \"{member.Name}\" of {instance.GetType().Name} failed: {ex.Message}", info, ex);
            }
        }

        // An event handler named in an attribute: the method of that name on the XAML's root object.
        void AddEventHandler(object instance, EventInfo evt, string handlerName, IXmlLineInfo info)
        {
            MethodInfo method = null;
            for (var t = rootObject?.GetType(); t != null && method == null; t = t.BaseType)
                method = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == handlerName && m.GetParameters().Length == 2);
            if (method == null)
                throw Error($"event handler \"{handlerName}\" for {evt.Name} is not defined on {rootObject?.GetType().FullName}", info);
            var handler = Delegate.CreateDelegate(evt.EventHandlerType, rootObject, method, throwOnBindFailure: false)
                ?? throw Error($"event handler \"{handlerName}\" does not fit the event {evt.Name} ({evt.EventHandlerType.Name})", info);
            evt.AddEventHandler(instance, handler);
        }

        #endregion

        #region Templates and names

        // A DataTemplate or ControlTemplate keeps its content as XAML and inflates it each time it is used.
        object CreateTemplate(XElement element, Frame parent)
        {
            var type = ResolveElementType(element);
            var content = element.Elements().Where(e => !IsPropertyElement(e)).ToList();
            if (content.Count > 1)
                throw Error($"{type.Name} takes one content element, not {content.Count}", element);
            var definition = content.FirstOrDefault();
            Func<object> factory = () => definition == null ? null : InflateTemplate(definition, parent);
            var ctor = type.GetConstructor(new[] { typeof(Func<object>) })
                ?? throw Error($"{type.FullName} has no constructor that takes a Func<object>", element);
            var template = ctor.Invoke(new object[] { factory });
            PopulateAttributes(template, element, parent, null);
            return template;
        }

        object InflateTemplate(XElement definition, Frame definitionFrame)
        {
            var names = new NameScope();
            var loader = new XamlLoader(file, rootObject, new Scope(names, scope));
            var content = loader.CreateValue(definition, definitionFrame);
            if (content is BindableObject bindable)
                NameScope.SetNameScope(bindable, names);
            loader.ResolvePending();
            return content;
        }

        object Reference(string name, IXmlLineInfo info)
        {
            if (string.IsNullOrEmpty(name))
                throw Error("x:Reference without a name", info);
            return scope.Find(name) ?? new PendingReference(name, info);
        }

        object ResolveReference(PendingReference reference)
            => scope.Find(reference.Name) ?? throw Error($"x:Reference \"{reference.Name}\" names no element of this XAML", reference.Info);

        void ResolvePending()
        {
            // Each pass may add new work (a binding whose source is resolved, then bound).
            while (pending.Count > 0)
            {
                var work = pending.ToList();
                pending.Clear();
                foreach (var action in work) action();
            }
        }

        #endregion

        #region Helpers

        static string XAttr(XElement element, string name)
            => element.Attribute(XName.Get(name, XamlTypeResolver.X2009Uri))?.Value ?? element.Attribute(XName.Get(name, XamlTypeResolver.X2006Uri))?.Value;

        static string Qualified(XElement context, XName name)
        {
            string prefix = context.GetPrefixOfNamespace(name.Namespace);
            return string.IsNullOrEmpty(prefix) ? name.LocalName : prefix + ":" + name.LocalName;
        }

        static string Describe(string xmlns)
        {
            var clr = XamlTypeResolver.ClrNamespaces(xmlns, out _);
            return clr.Count == 1 ? "namespace " + clr[0] : "xmlns " + xmlns;
        }

        XamlParseException Error(string message, IXmlLineInfo info, Exception inner = null)
        {
            string where = info != null && info.HasLineInfo() ? $"({info.LineNumber},{info.LinePosition})" : "";
            return new XamlParseException($"{file}{where}: {message}", inner);
        }

        #endregion
    }
}
