// Stand-in for Microsoft.Maui.Controls.BindableLayout: a layout's children made from an ItemsSource.
using System.Collections;

namespace Microsoft.Maui.Controls
{
    /// <summary>
    /// MAUI's BindableLayout also has EmptyView and EmptyViewTemplate for an empty ItemsSource,
    /// which this stub lacks.
    /// </summary>
    public static class BindableLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.CreateAttached("ItemsSource", typeof(IEnumerable), typeof(Layout), null,
            propertyChanged: (b, o, n) => GetController(b).SetSource((IEnumerable)n));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.CreateAttached("ItemTemplate", typeof(DataTemplate), typeof(Layout), null,
            propertyChanged: (b, o, n) => GetController(b).Regenerate());
        public static readonly BindableProperty ItemTemplateSelectorProperty = BindableProperty.CreateAttached("ItemTemplateSelector", typeof(DataTemplateSelector), typeof(Layout), null,
            propertyChanged: (b, o, n) => GetController(b).Regenerate());

        static readonly BindableProperty ControllerProperty = BindableProperty.CreateAttached("BindableLayoutController", typeof(ItemsGenerator), typeof(Layout), null);

        public static IEnumerable GetItemsSource(BindableObject b) => (IEnumerable)b.GetValue(ItemsSourceProperty);
        public static void SetItemsSource(BindableObject b, IEnumerable value) => b.SetValue(ItemsSourceProperty, value);
        public static DataTemplate GetItemTemplate(BindableObject b) => (DataTemplate)b.GetValue(ItemTemplateProperty);
        public static void SetItemTemplate(BindableObject b, DataTemplate value) => b.SetValue(ItemTemplateProperty, value);
        public static DataTemplateSelector GetItemTemplateSelector(BindableObject b) => (DataTemplateSelector)b.GetValue(ItemTemplateSelectorProperty);
        public static void SetItemTemplateSelector(BindableObject b, DataTemplateSelector value) => b.SetValue(ItemTemplateSelectorProperty, value);

        static ItemsGenerator GetController(BindableObject b)
        {
            if (b.GetValue(ControllerProperty) is ItemsGenerator generator) return generator;
            var layout = (Layout)b;
            generator = new ItemsGenerator(layout, () => GetItemTemplate(layout) ?? GetItemTemplateSelector(layout), (views, removed) =>
            {
                foreach (var view in removed) layout.Children.Remove(view);
                for (int i = 0; i < views.Count; i++)
                {
                    int at = layout.Children.IndexOf(views[i]);
                    if (at == i) continue;
                    if (at >= 0) layout.Children.RemoveAt(at);
                    layout.Children.Insert(Math.Min(i, layout.Children.Count), views[i]);
                }
            });
            b.SetValue(ControllerProperty, generator);
            return generator;
        }
    }
}
