/*
 * Builds a code-defined item template where each item becomes a 28-unit square holding a LED. The
 * item's Index and IsOn drive selection and lit state, while colour, blink phase and the select
 * command come from the page's binding context.
 */
using INTspector5MAUI.ViewModels;

namespace INTspector5MAUI.Pages;

// Documentation page for a device
public partial class DeviceDocumentation : ContentPage
{
    // Item template showing a selectable bottom LED
    private DataTemplate CreateBottomLedTemplate()
    {
        return new DataTemplate(() =>
        {
            var grid = new Grid
            {
                Padding = new Thickness(0),
                WidthRequest = 28,
                HeightRequest = 28
            };

            var tap = new TapGestureRecognizer();
            // The source is the page itself, because inside the template the binding context is
            // the item, not the page's view model.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectBottomCommand", source: this));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Index"));
            grid.GestureRecognizers.Add(tap);

            var led = new LedView
            {
                WidthRequest = 28,
                HeightRequest = 28
            };
            led.SetBinding(LedView.IsOnProperty, new Binding("IsOn"));
            led.SetBinding(LedView.OnColorProperty, new Binding("BindingContext.BottomColor", source: this));
            led.SetBinding(LedView.BlinkPhaseProperty, new Binding("BindingContext.BlinkPhase", source: this));
            // Lets taps pass through to the grid's recognizer.
            led.InputTransparent = true;

            grid.Children.Add(led);
            return grid;
        });
    }
}
