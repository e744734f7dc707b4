// Stand-in for Microsoft.Maui.Controls.ElementTemplate, DataTemplate, DataTemplateSelector and ControlTemplate.
namespace Microsoft.Maui.Controls
{
    public class ElementTemplate
    {
        readonly Func<object> loadTemplate;

        internal ElementTemplate() { }

        /// <summary>
        /// A null type is accepted here and fails only when CreateContent runs; MAUI's
        /// ElementTemplate throws ArgumentNullException in the constructor.
        /// </summary>
        internal ElementTemplate(Type type) : this(() => Activator.CreateInstance(type)) { }

        internal ElementTemplate(Func<object> loadTemplate) => this.loadTemplate = loadTemplate ?? throw new ArgumentNullException(nameof(loadTemplate));

        public Func<object> LoadTemplate => loadTemplate;

        public object CreateContent()
        {
            if (loadTemplate == null) throw new InvalidOperationException("LoadTemplate should not be null");
            if (this is DataTemplateSelector) throw new InvalidOperationException("Cannot call CreateContent directly on a DataTemplateSelector");
            return loadTemplate();
        }
    }

    public class DataTemplate : ElementTemplate
    {
        public DataTemplate() { }

        public DataTemplate(Type type) : base(type) { }

        public DataTemplate(Func<object> loadTemplate) : base(loadTemplate) { }

        // The content for one item, the item as its BindingContext.
        internal object CreateContentFor(object item)
        {
            object content = CreateContent();
            if (content is BindableObject bindable) bindable.BindingContext = item;
            return content;
        }
    }

    public abstract class DataTemplateSelector : DataTemplate
    {
        public DataTemplate SelectTemplate(object item, BindableObject container)
        {
            var template = OnSelectTemplate(item, container);
            if (template is DataTemplateSelector)
                throw new NotSupportedException("DataTemplateSelector.OnSelectTemplate must not return another DataTemplateSelector");
            return template;
        }

        protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);
    }

    public class ControlTemplate : ElementTemplate
    {
        public ControlTemplate() { }

        public ControlTemplate(Type type) : base(type) { }

        public ControlTemplate(Func<object> createTemplate) : base(createTemplate) { }
    }

    public static class DataTemplateExtensions
    {
        // The template for an item: a selector chooses one.
        public static DataTemplate SelectDataTemplate(this DataTemplate self, object item, BindableObject container)
            => self is DataTemplateSelector selector ? selector.SelectTemplate(item, container) : self;

        // One view for one item, its BindingContext the item.
        internal static View CreateViewFor(this DataTemplate template, object item, BindableObject container)
        {
            var chosen = template?.SelectDataTemplate(item, container);
            if (chosen == null)
                return new Label { Text = item?.ToString(), BindingContext = item };
            object content = chosen.CreateContentFor(item);
            if (content is ViewCell cell)
            {
                var view = cell.View;
                if (view != null) view.BindingContext = item;
                return view;
            }
            return content as View ?? new Label { Text = content?.ToString(), BindingContext = item };
        }
    }

    // Stand-in for Microsoft.Maui.Controls.Cell and ViewCell: a ListView row that holds a view.
    public abstract class Cell : Element
    {
    }

    [ContentProperty(nameof(View))]
    public class ViewCell : Cell
    {
        public View View { get; set; }
    }
}
