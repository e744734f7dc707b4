// Stand-in for the interfaces of Microsoft.Maui.Controls.Xaml that markup extensions and XAML code-behind use.
namespace Microsoft.Maui.Controls.Xaml
{
    public interface IMarkupExtension
    {
        object ProvideValue(IServiceProvider serviceProvider);
    }

    public interface IMarkupExtension<out T> : IMarkupExtension
    {
        new T ProvideValue(IServiceProvider serviceProvider);
    }

    public interface IProvideValueTarget
    {
        object TargetObject { get; }
        object TargetProperty { get; }
    }

    public interface IRootObjectProvider
    {
        object RootObject { get; }
    }

    public interface IValueProvider
    {
        object ProvideValue(IServiceProvider serviceProvider);
    }

    [Flags]
    public enum XamlCompilationOptions
    {
        Skip = 1 << 0,
        Compile = 1 << 1,
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class, Inherited = false)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) => XamlCompilationOptions = xamlCompilationOptions;
        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }
}

namespace Microsoft.Maui.Controls.Xaml.Internals
{
    // Services handed to a markup extension's ProvideValue.
    public class XamlServiceProvider : IServiceProvider
    {
        readonly Dictionary<Type, object> services = new();

        public void Add(Type type, object service) => services[type] = service;

        public object GetService(Type serviceType) => services.TryGetValue(serviceType, out var service) ? service : null;
    }

    // The object and property whose value a markup extension provides.
    public class ValueTargetProvider : IProvideValueTarget
    {
        public ValueTargetProvider(object targetObject, object targetProperty)
        {
            TargetObject = targetObject;
            TargetProperty = targetProperty;
        }

        public object TargetObject { get; }
        public object TargetProperty { get; }
    }
}
