/*
 * Builds the data template for a module card: a transparent bordered grid of parameter items whose
 * column count follows the root view's Columns value. Styles and item templates are looked up
 * first in this view's resources, then in the application's.
 */
using CommunityToolkit.Mvvm.Messaging;
using INTspector5MAUI.Helpers;
using INTspector5MAUI.TemplateSelectors;

namespace INTspector5MAUI.ContentViews;

public partial class ParameterView : ContentView
{
    private DataTemplate CreateModuleCardTemplate()
    {
        return new DataTemplate(() =>
        {
            var itemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical)
            {
                HorizontalItemSpacing = 12d,
                VerticalItemSpacing = 12d
            };
            // The span binds through Root rather than the item's context, so every card takes its
            // column count from the page's BindingContext, not from the module item.
            itemsLayout.SetBinding(GridItemsLayout.SpanProperty, new Binding("BindingContext.Columns", source: Root));

            var collectionView = new CollectionView
            {
                ItemTemplate = FindResource("ParameterItemSelector") as DataTemplate,
                SelectionMode = SelectionMode.None,
                ItemsLayout = itemsLayout
            };
            // This relative path resolves against each templated module item, so that item must
            // expose an Items collection.
            collectionView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Items"));

            return new Border
            {
                Style = FindResource("ModuleCardStyle") as Style,
                Background = Brush.Transparent,
                Padding = new Thickness(0d),
                Content = collectionView
            };
        });
    }

    private object FindResource(string key)
    {
        if (Resources != null && Resources.TryGetValue(key, out var value))
            return value;

        // If neither dictionary holds the key, or there is no current application, null is
        // returned and the card gets no style or item template.
        object appValue = null;
        Application.Current?.Resources?.TryGetValue(key, out appValue);
        return appValue;
    }
}
