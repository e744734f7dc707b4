
/*
 * Builds a data template that shows the bound RelaisItems list as a vertical stack inside a styled
 * card. The per-item template is picked by platform, and named styles and templates are found by
 * searching from this view up through its parents, then in application resources.
 */
using System;

using INTspector5MAUI.Helpers;
using INTspector5MAUI.Pages.PopupPages;
using Mopups.Services;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;

namespace INTspector5MAUI.ContentViews;

public partial class ParameterView : ContentView
{
    private DataTemplate CreateRelaisItemsTemplate()
    {
        return new DataTemplate(() =>
        {
            var itemsLayout = new VerticalStackLayout();
            itemsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "RelaisItems");
            itemsLayout.Spacing = 12;
            // The item template is resolved each time the template creates its content, so
            // resource lookups happen per instantiation.
            BindableLayout.SetItemTemplate(itemsLayout, SelectRelaisItemTemplate());

            var card = new Border
            {
                Style = FindParameterResource("ModuleCardStyle") as Style,
                Background = Brush.Transparent,
                Content = itemsLayout
            };
            return card;
        });
    }

    private DataTemplate SelectRelaisItemTemplate()
    {
        if (DeviceInfo.Platform == DevicePlatform.WinUI)
            return FindParameterResource("RelaisItem_WinTemplate") as DataTemplate;

        if (DeviceInfo.Platform == DevicePlatform.Android || DeviceInfo.Platform == DevicePlatform.iOS)
            return FindParameterResource("RelaisItem_MobileTemplate") as DataTemplate;

        // On platforms other than WinUI, Android and iOS, the stack gets a null item template.
        return null;
    }

    private object FindParameterResource(string key)
    {
        // The search starts at this view, so a key defined nearer the view overrides the same key
        // on ancestors or the application.
        Element element = this;
        while (element != null)
        {
            if (element is VisualElement visual && visual.Resources != null && visual.Resources.TryGetValue(key, out var value))
                return value;
            element = element.Parent;
        }

        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
            return appValue;

        // A missing key throws rather than returning null, so the callers' "as" casts yield null
        // only when the found resource has another type.
        throw new InvalidOperationException($"StaticResource not found for key {key}");
    }
}
