/*
 * Contract for types that handle MAUI app theme change events.
 */
using Microsoft.Maui.Controls;
namespace INTspector5MAUI.Interfaces
{
    internal interface IAppThemeChanged
    {
        public void OnAppThemeChanged(object sender, AppThemeChangedEventArgs e);
    }
}
