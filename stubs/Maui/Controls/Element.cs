// Stand-in for Microsoft.Maui.Controls.Element: the element tree (Parent, children, inherited
// BindingContext, names, resources).
using Microsoft.Maui.Controls.Internals;

namespace Microsoft.Maui.Controls
{
    /// <summary>
    /// Keeps a list of logical children whose Parent it sets and clears, passes its BindingContext
    /// down to them and to InheritingBindables, and on each real Parent change reapplies relative
    /// bindings through the whole subtree. Names are found in the nearest NameScope up the Parent
    /// chain, and resources are found up that chain and then in Application.Current.
    /// </summary>
    public abstract class Element : BindableObject, IVisualTreeElement
    {
        readonly List<Element> logicalChildren = new();
        Element parent;

        public static readonly BindableProperty AutomationIdProperty = BindableProperty.Create(nameof(AutomationId), typeof(string), typeof(Element), null);
        public static readonly BindableProperty ClassIdProperty = BindableProperty.Create(nameof(ClassId), typeof(string), typeof(Element), null);

        public Guid Id { get; } = Guid.NewGuid();

        /// <summary>
        /// A plain property here that raises no PropertyChanging or PropertyChanged, unlike MAUI's
        /// StyleId, which notifies when its value changes.
        /// </summary>
        public string StyleId { get; set; }

        public string AutomationId
        {
            get => (string)GetValue(AutomationIdProperty);
            // Setting it again is allowed here, unlike MAUI, which throws
            // InvalidOperationException once AutomationId already has a value.
            set => SetValue(AutomationIdProperty, value);
        }

        public string ClassId
        {
            get => (string)GetValue(ClassIdProperty);
            set => SetValue(ClassIdProperty, value);
        }

        public event EventHandler ParentChanged;
        public event EventHandler<ElementEventArgs> ChildAdded;
        public event EventHandler<ElementEventArgs> ChildRemoved;

        public Element Parent
        {
            get => parent;
            set
            {
                if (ReferenceEquals(parent, value)) return;
                OnPropertyChanging(nameof(Parent));
                parent = value;
                SetInheritedBindingContext(value?.BindingContext);
                OnParentSet();
                ParentChanged?.Invoke(this, EventArgs.Empty);
                OnPropertyChanged(nameof(Parent));
                ApplyTreeBindings(this);
            }
        }

        // The element whose ControlTemplate made this element, for {TemplateBinding} and RelativeSource TemplatedParent.
        public Element TemplatedParent { get; internal set; }

        internal IReadOnlyList<Element> LogicalChildrenInternal => logicalChildren;

        // Whether the element is in a window that the platform shows, or in a popup.
        internal bool IsShown
        {
            get
            {
                for (Element e = this; e != null; e = e.Parent)
                {
                    if (e is Window window) return window.IsActivated;
                    if (e is Page page && page.IsPopupShown) return true;
                }
                return false;
            }
        }

        public void AddLogicalChild(Element element)
        {
            if (element == null || logicalChildren.Contains(element)) return;
            logicalChildren.Add(element);
            element.Parent = this;
            OnChildAdded(element);
        }

        public void InsertLogicalChild(int index, Element element)
        {
            if (element == null || logicalChildren.Contains(element)) return;
            logicalChildren.Insert(Math.Min(index, logicalChildren.Count), element);
            element.Parent = this;
            OnChildAdded(element);
        }

        public bool RemoveLogicalChild(Element element)
        {
            if (element == null || !logicalChildren.Remove(element)) return false;
            if (ReferenceEquals(element.Parent, this)) element.Parent = null;
            OnChildRemoved(element, logicalChildren.Count);
            return true;
        }

        // Puts a child at another place among the children, keeping it a child.
        internal void MoveLogicalChild(Element element, int index)
        {
            int old = logicalChildren.IndexOf(element);
            if (old < 0 || old == index) return;
            logicalChildren.RemoveAt(old);
            logicalChildren.Insert(Math.Min(index, logicalChildren.Count), element);
        }

        public void ClearLogicalChildren()
        {
            foreach (var child in logicalChildren.ToList()) RemoveLogicalChild(child);
        }

        protected virtual void OnChildAdded(Element child) => ChildAdded?.Invoke(this, new ElementEventArgs(child));

        protected virtual void OnChildRemoved(Element child, int oldLogicalIndex) => ChildRemoved?.Invoke(this, new ElementEventArgs(child));

        protected virtual void OnParentSet() { }

        protected override void OnBindingContextChanged()
        {
            foreach (var child in logicalChildren.ToList())
                child.SetInheritedBindingContext(BindingContext);
            foreach (var extra in InheritingBindables())
                extra.SetInheritedBindingContext(BindingContext);
            base.OnBindingContextChanged();
        }

        // Bindable objects that are not logical children but take this element's BindingContext (gesture
        // recognizers, triggers, behaviors, ...).
        internal virtual IEnumerable<BindableObject> InheritingBindables() => Enumerable.Empty<BindableObject>();

        static void ApplyTreeBindings(Element element)
        {
            element.ApplyBindings(relativeOnly: true);
            foreach (var child in element.logicalChildren.ToList())
                ApplyTreeBindings(child);
            foreach (var extra in element.InheritingBindables())
                if (extra is Element e) ApplyTreeBindings(e);
                else extra.ApplyBindings(relativeOnly: true);
        }

        public object FindByName(string name)
        {
            for (Element e = this; e != null; e = e.Parent)
            {
                var scope = NameScope.GetNameScope(e);
                if (scope != null) return scope.FindByName(name);
            }
            return null;
        }

        // Resources of this element, its parents and the application, nearest first.
        internal bool TryGetResource(string key, out object value)
        {
            for (Element e = this; e != null; e = e.Parent)
            {
                if (e is IResourcesProvider provider && provider.IsResourcesCreated && provider.Resources.TryGetValue(key, out value))
                    return true;
            }
            value = null;
            var app = Application.Current;
            return app != null && app.Resources.TryGetValue(key, out value);
        }

        IReadOnlyList<IVisualTreeElement> IVisualTreeElement.GetVisualChildren() => logicalChildren.Cast<IVisualTreeElement>().ToList();

        IVisualTreeElement IVisualTreeElement.GetVisualParent() => Parent;
    }

    public class ElementEventArgs : EventArgs
    {
        public ElementEventArgs(Element element) => Element = element;
        public Element Element { get; }
    }

    public interface IResourcesProvider
    {
        bool IsResourcesCreated { get; }
        ResourceDictionary Resources { get; set; }
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name) => (T)element.FindByName(name);
    }
}
