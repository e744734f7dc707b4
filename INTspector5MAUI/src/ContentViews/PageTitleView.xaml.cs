/*
 * Declares a content view with a bindable PageTitle string, so XAML can set or bind a page title
 * on it.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;

namespace INTspector5MAUI.ContentViews;

public class PageTitleView : ContentView
{
	public static readonly BindableProperty PageTitleProperty =
		BindableProperty.Create(
			nameof(PageTitle),
			typeof(string),
			typeof(PageTitleView));

    /// <summary>
    /// Wraps the bindable property, so values set here take part in bindings and change
    /// notification.
    /// </summary>
    public string PageTitle
    {
        get => (string)GetValue(PageTitleProperty);
        set => SetValue(PageTitleProperty, value);
    }
}
