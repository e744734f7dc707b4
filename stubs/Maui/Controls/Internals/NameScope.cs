// Stand-in for Microsoft.Maui.Controls.Internals.NameScope and Microsoft.Maui.Controls.Internals.INameScope.
namespace Microsoft.Maui.Controls.Internals
{
    /// <summary>
    /// SetNameScope keeps an existing scope, RegisterName throws ArgumentException on a duplicate
    /// name, and FindByName gives null for an unknown name.
    /// </summary>
    public interface INameScope
    {
        object FindByName(string name);
        void RegisterName(string name, object scopedElement);
        void UnregisterName(string name);
    }

    public class NameScope : INameScope
    {
        readonly Dictionary<string, object> names = new();

        public static readonly BindableProperty NameScopeProperty = BindableProperty.CreateAttached("NameScope", typeof(INameScope), typeof(NameScope), null);

        public static INameScope GetNameScope(BindableObject bindable) => (INameScope)bindable.GetValue(NameScopeProperty);

        public static void SetNameScope(BindableObject bindable, INameScope value)
        {
            if (bindable.GetValue(NameScopeProperty) == null)
                bindable.SetValue(NameScopeProperty, value);
        }

        public object FindByName(string name) => names.TryGetValue(name, out var element) ? element : null;

        public void RegisterName(string name, object scopedElement)
        {
            if (names.ContainsKey(name))
                throw new ArgumentException($"An element with the key '{name}' already exists in NameScope", nameof(name));
            names[name] = scopedElement;
        }

        public void UnregisterName(string name) => names.Remove(name);
    }
}
