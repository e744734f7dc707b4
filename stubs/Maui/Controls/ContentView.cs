// Stand-in for Microsoft.Maui.Controls.TemplatedView, ContentView and ContentPresenter.
namespace Microsoft.Maui.Controls
{
    public class TemplatedView : View
    {
        /// <summary>
        /// A template change here only swaps the template's content through TemplateHost and calls
        /// no OnApplyTemplate, unlike MAUI, which calls it once the new template's content is
        /// built.
        /// </summary>
        public static readonly BindableProperty ControlTemplateProperty = BindableProperty.Create(nameof(ControlTemplate), typeof(ControlTemplate), typeof(TemplatedView), null,
            propertyChanged: (b, o, n) => ((TemplatedView)b).templateHost.TemplateChanged((ControlTemplate)n));

        internal readonly TemplateHost templateHost;

        public TemplatedView() => templateHost = new TemplateHost(this);

        public ControlTemplate ControlTemplate
        {
            get => (ControlTemplate)GetValue(ControlTemplateProperty);
            set => SetValue(ControlTemplateProperty, value);
        }

        protected object GetTemplateChild(string name) => templateHost.FindInTemplate(name);
    }

    [ContentProperty(nameof(Content))]
    public class ContentView : TemplatedView
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentView), null,
            propertyChanged: (b, o, n) => ((ContentView)b).templateHost.ContentChanged((View)o, (View)n));

        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(ContentView), default(Thickness));

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }
    }

    // Where a ControlTemplate shows the content of the view or page that uses it.
    [ContentProperty(nameof(Content))]
    public class ContentPresenter : View
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPresenter), null,
            propertyChanged: (b, o, n) =>
            {
                var presenter = (ContentPresenter)b;
                if (o is View old) presenter.RemoveLogicalChild(old);
                if (n is View view)
                {
                    if (view.Parent is Element p && !ReferenceEquals(p, presenter)) p.RemoveLogicalChild(view);
                    presenter.AddLogicalChild(view);
                }
            });

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }
    }

    // The content of a ContentView or ContentPage: shown directly, or inside the element made by its ControlTemplate.
    internal sealed class TemplateHost
    {
        readonly Element owner;
        Element templateRoot;
        View content;

        public TemplateHost(Element owner) => this.owner = owner;

        public void ContentChanged(View oldContent, View newContent)
        {
            content = newContent;
            if (templateRoot != null)
            {
                var presenter = FindPresenter(templateRoot);
                if (presenter != null) presenter.Content = newContent;
                return;
            }
            if (oldContent != null) owner.RemoveLogicalChild(oldContent);
            if (newContent != null) owner.AddLogicalChild(newContent);
        }

        public void TemplateChanged(ControlTemplate template)
        {
            if (templateRoot != null)
            {
                var presenter = FindPresenter(templateRoot);
                if (presenter != null) presenter.Content = null;
                owner.RemoveLogicalChild(templateRoot);
                templateRoot = null;
            }
            else if (content != null)
                owner.RemoveLogicalChild(content);

            if (template == null)
            {
                if (content != null) owner.AddLogicalChild(content);
                return;
            }
            templateRoot = template.CreateContent() as Element;
            if (templateRoot == null)
            {
                if (content != null) owner.AddLogicalChild(content);
                return;
            }
            MarkTemplated(templateRoot);
            owner.AddLogicalChild(templateRoot);
            var p = FindPresenter(templateRoot);
            if (p != null) p.Content = content;
        }

        public object FindInTemplate(string name)
            => templateRoot == null ? null : Internals.NameScope.GetNameScope(templateRoot)?.FindByName(name);

        void MarkTemplated(Element element)
        {
            element.TemplatedParent = owner;
            foreach (var child in element.LogicalChildrenInternal)
                MarkTemplated(child);
        }

        /// <summary>
        /// Content goes only to the first ContentPresenter found depth-first and is set on it
        /// directly, so a Content set on that presenter in the template is overwritten, even with
        /// null. MAUI's ContentPresenter instead binds its Content to the templated parent, and a
        /// value set in the template replaces that binding.
        /// </summary>
        static ContentPresenter FindPresenter(Element element)
        {
            if (element is ContentPresenter presenter) return presenter;
            foreach (var child in element.LogicalChildrenInternal)
            {
                var found = FindPresenter(child);
                if (found != null) return found;
            }
            return null;
        }
    }
}
