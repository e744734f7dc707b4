// Stand-in for Microsoft.Maui.Controls.Application: the program's resources, theme, main page and windows.
namespace Microsoft.Maui.Controls
{
    public class Application : Element, IResourcesProvider, IApplication
    {
        readonly List<Window> windows = new();
        ResourceDictionary resources;
        Page mainPage;
        AppTheme userAppTheme;

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; set; }

        public bool IsResourcesCreated => resources != null;

        public ResourceDictionary Resources
        {
            get => resources ??= new ResourceDictionary();
            set => resources = value;
        }

        public Page MainPage
        {
            get => windows.Count > 0 ? windows[0].Page : mainPage;
            set
            {
                mainPage = value;
                if (windows.Count > 0) windows[0].Page = value;
            }
        }

        public IReadOnlyList<Window> Windows => windows.ToList();

        // The host has no theme of its own: light unless the program chooses.
        public AppTheme RequestedTheme => userAppTheme == AppTheme.Unspecified ? AppTheme.Light : userAppTheme;

        public AppTheme UserAppTheme
        {
            get => userAppTheme;
            set
            {
                var old = RequestedTheme;
                userAppTheme = value;
                OnPropertyChanged(nameof(UserAppTheme));
                if (old != RequestedTheme)
                    RequestedThemeChanged?.Invoke(this, new AppThemeChangedEventArgs(RequestedTheme));
            }
        }

        public event EventHandler<AppThemeChangedEventArgs> RequestedThemeChanged;

        protected virtual Window CreateWindow(IActivationState activationState)
        {
            if (mainPage == null) throw new NotImplementedException("Either set MainPage or override CreateWindow.");
            return new Window(mainPage);
        }

        // The platform opens the application's window: it is created, the application starts and the page appears.
        IWindow IApplication.CreateWindow(IActivationState activationState)
        {
            var window = CreateWindow(activationState);
            if (window == null) return null;
            windows.Add(window);
            AddLogicalChild(window);
            if (windows.Count == 1) OnStart();
            window.Activate();
            return window;
        }

        protected virtual void OnStart() { }
        /// <summary>
        /// OnSleep and OnResume are never called here, while MAUI calls them as the app goes to the
        /// background and comes back.
        /// </summary>
        protected virtual void OnSleep() { }
        protected virtual void OnResume() { }
    }

    public class AppThemeChangedEventArgs : EventArgs
    {
        public AppThemeChangedEventArgs(AppTheme appTheme) => RequestedTheme = appTheme;
        public AppTheme RequestedTheme { get; }
    }
}
