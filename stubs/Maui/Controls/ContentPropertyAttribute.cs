// Stand-in for Microsoft.Maui.Controls.ContentPropertyAttribute: the property that a XAML element's content sets.
namespace Microsoft.Maui.Controls
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) => Name = name;
        public string Name { get; }
    }
}
