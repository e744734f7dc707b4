// Stand-in for Microsoft.Maui.Controls.Xaml.XamlResourceIdAttribute: ties a XAML file (its embedded resource and
// its path in the project) to its x:Class. The XAML build step (stubs/Maui/build) writes one for each generated class.
using System.Reflection;

namespace Microsoft.Maui.Controls.Xaml
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
    public sealed class XamlResourceIdAttribute : Attribute
    {
        public XamlResourceIdAttribute(string resourceId, string path, Type type)
        {
            ResourceId = resourceId;
            Path = path;
            Type = type;
        }

        public string ResourceId { get; set; }
        public string Path { get; set; }
        public Type Type { get; set; }

        internal static XamlResourceIdAttribute ForType(Type type)
            => type.Assembly.GetCustomAttributes<XamlResourceIdAttribute>().FirstOrDefault(a => a.Type == type);
    }
}
