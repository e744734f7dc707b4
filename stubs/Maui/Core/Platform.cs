// Stand-in for Microsoft.Maui.IActivationState, IPlatformApplication and IWindow (Microsoft.Maui.Core).
namespace Microsoft.Maui
{
    public interface IActivationState
    {
    }

    public interface IWindow
    {
        void Destroying();
    }

    public interface IPlatformApplication
    {
        static IPlatformApplication Current { get; set; }

        IServiceProvider Services { get; }

        IApplication Application { get; }
    }
}
