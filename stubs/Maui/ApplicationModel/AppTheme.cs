// Stand-in for Microsoft.Maui.ApplicationModel.AppTheme (Microsoft.Maui.Essentials).
namespace Microsoft.Maui.ApplicationModel
{
    public enum AppTheme
    {
        Unspecified,
        Light,
        Dark,
    }
}
