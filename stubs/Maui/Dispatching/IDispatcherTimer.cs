// Stand-in for Microsoft.Maui.Dispatching.IDispatcherTimer (Microsoft.Maui.Core).
namespace Microsoft.Maui.Dispatching
{
    public interface IDispatcherTimer
    {
        TimeSpan Interval { get; set; }
        bool IsRepeating { get; set; }
        bool IsRunning { get; }
        event EventHandler Tick;
        void Start();
        void Stop();
    }
}
