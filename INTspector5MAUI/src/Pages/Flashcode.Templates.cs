/*
 * Builds the item template for the LED rows of the flash-code page in code. The top and bottom
 * rows differ only in which command and colour they bind. Each item is a 28 by 28 grid holding one
 * LedView, and all LEDs of a row share the colour and blink phase of the page's view model.
 */
namespace INTspector5MAUI.Pages;

/// <summary>
/// Templates der LED-Reihen (obere und untere Blinkfolge)
/// </summary>
public partial class Flashcode : ContentPage
{
    private object LoadTopLedTemplate()
    {
        return LoadLedTemplate("BindingContext.SelectTopCommand", "BindingContext.TopColor");
    }

    private object LoadBottomLedTemplate()
    {
        return LoadLedTemplate("BindingContext.SelectBottomCommand", "BindingContext.BottomColor");
    }

    private Grid LoadLedTemplate(string commandPath, string colorPath)
    {
        var grid = new Grid
        {
            Padding = new Thickness(0),
            WidthRequest = 28,
            HeightRequest = 28
        };

        var tap = new TapGestureRecognizer();
        // Using FlashcodePage as the binding source makes the "BindingContext..." paths reach the
        // page-level view model rather than the row item; the item's Index becomes the command
        // parameter.
        tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: FlashcodePage));
        tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Index"));
        grid.GestureRecognizers.Add(tap);

        var led = new LedView
        {
            WidthRequest = 28,
            HeightRequest = 28
        };
        led.SetBinding(LedView.IsOnProperty, new Binding("IsOn"));
        led.SetBinding(LedView.OnColorProperty, new Binding(colorPath, source: FlashcodePage));
        led.SetBinding(LedView.BlinkPhaseProperty, new Binding("BindingContext.BlinkPhase", source: FlashcodePage));
        // The LED ignores input so taps pass through to the grid's recognizer.
        led.InputTransparent = true;

        grid.Children.Add(led);
        return grid;
    }
}
