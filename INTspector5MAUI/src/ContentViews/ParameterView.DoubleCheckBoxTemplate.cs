/*
 * Builds a reusable row template with a left check box and a right one that is shown only when the
 * row item's HasRight is true. Each side is a check box with a label, bound to the row item's Left
 * or Right object through its IsSet, IsEditable and Text values. FindStyle supplies the check box
 * style, looking in this view's resources before the application's.
 */
using INTspector5MAUI.Converters;
using INTspector5MAUI.Helpers;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using SQLite;
using Microsoft.Maui.Controls.Internals;

namespace INTspector5MAUI.ContentViews;

public partial class ParameterView : ContentView
{
    private DataTemplate CreateDoubleCheckBoxTemplate()
    {
        return new DataTemplate(() =>
        {
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Star)
                },
                ColumnSpacing = 12
            };

            var left = CreateCheckBoxLabel("Left");
            Grid.SetColumn(left, 0);
            grid.Children.Add(left);

            // The wrapper keeps the row item as its context, so HasRight resolves on the row while
            // the inner stack switches to the Right object.
            var right = new ContentView();
            Grid.SetColumn(right, 1);
            right.SetBinding(IsVisibleProperty, "HasRight");
            right.Content = CreateCheckBoxLabel("Right");
            grid.Children.Add(right);

            return grid;
        });
    }

    private HorizontalStackLayout CreateCheckBoxLabel(string contextPath)
    {
        var stack = new HorizontalStackLayout { Spacing = 8 };
        // The path resolves against the inherited row item, so the bindings below read from Left
        // or Right.
        stack.SetBinding(BindingContextProperty, contextPath);
        stack.SetBinding(BackgroundColorProperty, new Binding("IsEditable", converter: new IsEnabledToColorConverter()));

        var checkBox = new CheckBox();
        checkBox.SetBinding(CheckBox.IsCheckedProperty, "IsSet");
        checkBox.Style = FindStyle("CheckBox");
        checkBox.SetBinding(IsEnabledProperty, "IsEditable");
        stack.Children.Add(checkBox);

        var label = new Label();
        label.SetBinding(Label.TextProperty, "Text");
        label.VerticalTextAlignment = TextAlignment.Center;
        stack.Children.Add(label);

        return stack;
    }

    /// <summary>
    /// The view's own resources win over application resources. It returns null when neither has
    /// the key or when the found value is not a Style.
    /// </summary>
    private Style FindStyle(string key)
    {
        if (Resources != null && Resources.TryGetValue(key, out var value))
            return value as Style;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value as Style;
        return null;
    }
}
