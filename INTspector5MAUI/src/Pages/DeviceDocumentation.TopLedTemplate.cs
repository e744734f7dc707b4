/*
 * Builds, in code, the view for one top LED item: a 28-by-28 grid that handles taps and holds a
 * LedView. Per-item values (Index, IsOn) bind to each item's own context. The command, colour and
 * blink phase bind through root's BindingContext, so every LED shares them.
 */
namespace INTspector5MAUI.Pages;

public partial class DeviceDocumentation
{
    private sealed partial class TopLedTemplate
    {
        internal object LoadDataTemplate()
        {
            var ledGrid = new Microsoft.Maui.Controls.Grid();
            ledGrid.SetValue(Microsoft.Maui.Controls.Layout.PaddingProperty, new Microsoft.Maui.Thickness(0.0));
            ledGrid.SetValue(Microsoft.Maui.Controls.VisualElement.WidthRequestProperty, 28.0);
            ledGrid.SetValue(Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 28.0);

            var tapRecognizer = new Microsoft.Maui.Controls.TapGestureRecognizer();
            // The source is root, so the command is looked up on root's BindingContext rather than
            // on the item, and the item's Index becomes the parameter.
            tapRecognizer.SetBinding(Microsoft.Maui.Controls.TapGestureRecognizer.CommandProperty,
                new Microsoft.Maui.Controls.Binding("BindingContext.SelectTopCommand", source: root));
            tapRecognizer.SetBinding(Microsoft.Maui.Controls.TapGestureRecognizer.CommandParameterProperty,
                new Microsoft.Maui.Controls.Binding("Index"));
            ledGrid.GestureRecognizers.Add(tapRecognizer);

            var led = new LedView();
            led.SetValue(Microsoft.Maui.Controls.VisualElement.WidthRequestProperty, 28.0);
            led.SetValue(Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 28.0);
            // IsOn is the only LED property read from the item itself; colour and blink phase are
            // shared across items.
            led.SetBinding(LedView.IsOnProperty, new Microsoft.Maui.Controls.Binding("IsOn"));
            led.SetBinding(LedView.OnColorProperty,
                new Microsoft.Maui.Controls.Binding("BindingContext.TopColor", source: root));
            led.SetBinding(LedView.BlinkPhaseProperty,
                new Microsoft.Maui.Controls.Binding("BindingContext.BlinkPhase", source: root));
            // Taps fall through the LED to the grid's recognizer; otherwise the LED could
            // intercept them and the command would not run.
            led.SetValue(Microsoft.Maui.Controls.VisualElement.InputTransparentProperty, true);
            ledGrid.Children.Add(led);
            return ledGrid;
        }
    }
}
