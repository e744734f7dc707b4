using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Hosting;

namespace INTspector5MAUI
{
    /// <summary>
    /// Start der App: die Plattform ruft CreateMauiApp auf und erhält darüber die App
    /// </summary>
    public static class MauiProgram
    {
        public static MauiApp CreateMauiApp()
        {
            var builder = MauiApp.CreateBuilder();
            // Build must come after every registration on the builder.
            builder.UseMauiApp<App>();

            return builder.Build();
        }
    }
}
