// Stand-in for the XML-namespace to CLR-type mapping of the MAUI XAML parser: the default MAUI namespace, the
// CommunityToolkit.Maui namespace and clr-namespace:/using: namespaces, found among the loaded assemblies.
using System.Collections.Concurrent;
using System.Reflection;

namespace Microsoft.Maui.Controls.Xaml
{
    /// <summary>
    /// Maps an XML namespace and a name to a CLR type: x: names go through a fixed table, the MAUI
    /// and toolkit URIs through fixed namespace lists (real MAUI reads XmlnsDefinition attributes
    /// instead), and clr-namespace:/using: through the namespace and any assembly= part the string
    /// carries. Only successful lookups are cached. A lookup tries the hint assembly first, then
    /// the loaded non-dynamic assemblies, then the referenced assemblies of the hint and of this
    /// assembly, loading them on demand.
    /// </summary>
    internal static class XamlTypeResolver
    {
        public const string MauiUri = "http://schemas.microsoft.com/dotnet/2021/maui";
        public const string ToolkitUri = "http://schemas.microsoft.com/dotnet/2022/maui/toolkit";
        public const string X2009Uri = "http://schemas.microsoft.com/winfx/2009/xaml";
        public const string X2006Uri = "http://schemas.microsoft.com/winfx/2006/xaml";

        static readonly string[] MauiNamespaces =
        {
            "Microsoft.Maui.Controls", "Microsoft.Maui.Controls.Shapes", "Microsoft.Maui.Controls.Xaml",
            "Microsoft.Maui.Controls.Internals", "Microsoft.Maui", "Microsoft.Maui.Graphics", "Microsoft.Maui.Layouts",
        };

        static readonly string[] ToolkitNamespaces =
        {
            "CommunityToolkit.Maui.Behaviors", "CommunityToolkit.Maui.Converters", "CommunityToolkit.Maui.Views",
            "CommunityToolkit.Maui.Layouts", "CommunityToolkit.Maui.Extensions", "CommunityToolkit.Maui.ImageSources",
            "CommunityToolkit.Maui",
        };

        static readonly Dictionary<string, Type> XTypes = new()
        {
            { "Object", typeof(object) }, { "String", typeof(string) }, { "Boolean", typeof(bool) }, { "Char", typeof(char) },
            { "Byte", typeof(byte) }, { "Int16", typeof(short) }, { "Int32", typeof(int) }, { "Int64", typeof(long) },
            { "Single", typeof(float) }, { "Double", typeof(double) }, { "Decimal", typeof(decimal) },
            { "TimeSpan", typeof(TimeSpan) }, { "DateTime", typeof(DateTime) }, { "Uri", typeof(Uri) },
        };

        static readonly ConcurrentDictionary<string, Type> cache = new();

        public static bool IsX(string xmlns) => xmlns == X2009Uri || xmlns == X2006Uri;

        // The CLR namespaces that an XML namespace names (empty for one that names none).
        public static IReadOnlyList<string> ClrNamespaces(string xmlns, out string assemblyName)
        {
            assemblyName = null;
            if (xmlns == MauiUri) return MauiNamespaces;
            if (xmlns == ToolkitUri) return ToolkitNamespaces;
            if (xmlns.StartsWith("clr-namespace:", StringComparison.Ordinal) || xmlns.StartsWith("using:", StringComparison.Ordinal))
            {
                string rest = xmlns.Substring(xmlns.IndexOf(':') + 1);
                string ns = rest;
                int semi = rest.IndexOf(';');
                if (semi >= 0)
                {
                    ns = rest.Substring(0, semi);
                    foreach (var part in rest.Substring(semi + 1).Split(';'))
                    {
                        var kv = part.Split('=');
                        if (kv.Length == 2 && kv[0].Trim() == "assembly") assemblyName = kv[1].Trim();
                    }
                }
                return new[] { ns.Trim() };
            }
            return Array.Empty<string>();
        }

        // The type named "name" in the XML namespace, or null.
        public static Type Resolve(string xmlns, string name, Assembly hint)
        {
            if (IsX(xmlns))
                return XTypes.TryGetValue(name, out var xt) ? xt : null;
            string key = xmlns + "|" + name;
            if (cache.TryGetValue(key, out var cached)) return cached;
            var namespaces = ClrNamespaces(xmlns, out string assemblyName);
            if (namespaces.Count == 0) return null;
            if (assemblyName != null)
                TryLoad(assemblyName);
            Type found = null;
            foreach (var ns in namespaces)
            {
                found = Find(ns + "." + name, hint);
                if (found != null) break;
            }
            if (found != null) cache[key] = found;
            return found;
        }

        static Type Find(string fullName, Assembly hint)
        {
            if (hint != null)
            {
                var t = hint.GetType(fullName);
                if (t != null) return t;
            }
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic) continue;
                var t = assembly.GetType(fullName);
                if (t != null) return t;
            }
            // Assemblies that the XAML's own assembly or the stand-in reference but that are not loaded yet.
            foreach (var owner in new[] { hint, typeof(XamlTypeResolver).Assembly })
            {
                if (owner == null) continue;
                foreach (var reference in owner.GetReferencedAssemblies())
                {
                    var assembly = TryLoad(reference.Name);
                    var t = assembly?.GetType(fullName);
                    if (t != null) return t;
                }
            }
            return null;
        }

        static Assembly TryLoad(string name)
        {
            try { return Assembly.Load(new AssemblyName(name)); }
            catch (Exception ex) when (ex is FileNotFoundException || ex is FileLoadException || ex is BadImageFormatException) { return null; }
        }
    }
}
