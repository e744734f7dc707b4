// Stand-in for Microsoft.Maui.Controls.Xaml.Extensions: LoadFromXaml, which InitializeComponent() calls to
// inflate a class's XAML (embedded by the XAML build step, stubs/Maui/build) into its elements.
using System.Reflection;

namespace Microsoft.Maui.Controls.Xaml
{
    public static class Extensions
    {
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            if (callingType == null) throw new ArgumentNullException(nameof(callingType));
            var id = XamlResourceIdAttribute.ForType(callingType);
            string resource = id?.ResourceId ?? callingType.FullName + ".xaml";
            string file = id?.Path ?? resource;
            string xaml;
            using (var stream = callingType.Assembly.GetManifestResourceStream(resource))
            {
                if (stream == null)
                    throw new XamlParseException($"{file}: no XAML is embedded for {callingType.FullName} (resource \"{resource}\" of {callingType.Assembly.GetName().Name})");
                using var reader = new StreamReader(stream);
                xaml = reader.ReadToEnd();
            }
            XamlLoader.Load(view, xaml, file);
            return view;
        }

        public static TXaml LoadFromXaml<TXaml>(this TXaml view, string xaml)
        {
            XamlLoader.Load(view, xaml, "XAML of " + view?.GetType().FullName);
            return view;
        }
    }
}
