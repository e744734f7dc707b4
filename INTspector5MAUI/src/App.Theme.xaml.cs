/*
 * Part of the App class that holds two static fields shared across the app: an integer and a lock
 * object.
 */
using INTspector5MAUI.Pages;

namespace INTspector5MAUI;

public partial class App : Application
{
    public static int Theme;
    public static readonly object ServiceLock = new();// to prevent multiple access

    private sealed partial class dd
    {
    }
}
