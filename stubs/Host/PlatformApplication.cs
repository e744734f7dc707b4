// The platform application that a platform head registers: the app's services and its Application.
namespace INTspector5.Host
{
    public sealed class PlatformApplication : IPlatformApplication
    {
        public PlatformApplication(IServiceProvider services) => Services = services;

        public IServiceProvider Services { get; }

        public IApplication Application { get; set; }
    }
}
