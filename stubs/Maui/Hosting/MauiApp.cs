// Stand-in for Microsoft.Maui.Hosting.MauiApp and MauiAppBuilder (Microsoft.Maui.Core): the app's start.
namespace Microsoft.Maui.Hosting
{
    public sealed class MauiApp : IServiceProvider
    {
        readonly Func<IApplication> createApplication;
        IApplication application;

        internal MauiApp(Func<IApplication> createApplication) => this.createApplication = createApplication;

        /// <summary>
        /// The useDefaults argument is ignored in this stub.
        /// </summary>
        public static MauiAppBuilder CreateBuilder(bool useDefaults = true) => new MauiAppBuilder();

        public IServiceProvider Services => this;

        // The services the platform asks for: the application (created once, on first request).
        public object GetService(Type serviceType)
        {
            // Only IApplication and its subtypes are served; any other type gives null, unlike
            // MAUI's dependency-injection container.
            if (serviceType == typeof(IApplication) || typeof(IApplication).IsAssignableFrom(serviceType))
            {
                application ??= createApplication?.Invoke();
                return serviceType.IsInstanceOfType(application) ? application : null;
            }
            return null;
        }
    }

    public sealed class MauiAppBuilder
    {
        Func<IApplication> createApplication;

        internal MauiAppBuilder() { }

        public MauiAppBuilder UseMauiApp<TApp>() where TApp : class, IApplication, new()
        {
            createApplication = () => new TApp();
            return this;
        }

        public MauiAppBuilder UseMauiApp<TApp>(Func<IServiceProvider, TApp> implementationFactory) where TApp : class, IApplication
        {
            // The factory gets null here instead of the service provider that MAUI passes it.
            createApplication = () => implementationFactory(null);
            return this;
        }

        public MauiAppBuilder ConfigureFonts(Action<IFontCollection> configureDelegate)
        {
            configureDelegate?.Invoke(new FontCollection());
            return this;
        }

        public MauiApp Build() => new MauiApp(createApplication);
    }

    public interface IFontCollection
    {
        IFontCollection AddFont(string filename, string alias = null);
    }

    // Fonts are a renderer's part: the names are kept.
    internal sealed class FontCollection : List<(string file, string alias)>, IFontCollection
    {
        public IFontCollection AddFont(string filename, string alias = null)
        {
            Add((filename, alias));
            return this;
        }
    }
}

namespace Microsoft.Maui
{
    public interface IApplication
    {
        // The platform opens the application's window through this.
        IWindow CreateWindow(IActivationState activationState);
    }
}

namespace Microsoft.Maui.Controls.Hosting
{
    using Microsoft.Maui.Hosting;

    public static class AppHostBuilderExtensions
    {
        public static MauiAppBuilder UseMauiApp<TApp>(this MauiAppBuilder builder) where TApp : class, IApplication, new()
            => builder.UseMauiApp<TApp>();
    }
}
