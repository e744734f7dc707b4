// Stand-in for Microsoft.Maui.Dispatching.IDispatcher (Microsoft.Maui.Core).
namespace Microsoft.Maui.Dispatching
{
    public interface IDispatcher
    {
        bool IsDispatchRequired { get; }
        bool Dispatch(Action action);
        bool DispatchDelayed(TimeSpan delay, Action action);
        IDispatcherTimer CreateTimer();
    }
}
