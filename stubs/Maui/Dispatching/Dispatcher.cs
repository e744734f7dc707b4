// Stand-in for Microsoft.Maui.Dispatching.Dispatcher (Microsoft.Maui.Core): every call runs on the one UI thread.
namespace Microsoft.Maui.Dispatching
{
    public sealed class Dispatcher : IDispatcher
    {
        static readonly Dispatcher ui = new Dispatcher();

        Dispatcher() { }

        // The stand-in has one UI thread, so there is one dispatcher, whatever thread asks for it.
        public static IDispatcher GetForCurrentThread() => ui;

        internal static Dispatcher UI => ui;

        public bool IsDispatchRequired => !UiThread.IsCurrent;

        public bool Dispatch(Action action)
        {
            UiThread.Post(action);
            return true;
        }

        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            Task.Delay(delay).ContinueWith(_ => UiThread.Post(action));
            return true;
        }

        public IDispatcherTimer CreateTimer() => new DispatcherTimer();
    }

    // A real timer whose ticks run on the UI thread.
    internal sealed class DispatcherTimer : IDispatcherTimer
    {
        readonly object gate = new();
        Timer timer;
        int generation;

        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning { get; private set; }
        public event EventHandler Tick;

        public void Start()
        {
            lock (gate)
            {
                timer?.Dispose();
                int gen = ++generation;
                IsRunning = true;
                var interval = Interval < TimeSpan.Zero ? TimeSpan.Zero : Interval;
                timer = new Timer(_ => UiThread.Post(() => OnTick(gen)), null, interval,
                    IsRepeating ? (interval == TimeSpan.Zero ? TimeSpan.FromMilliseconds(1) : interval) : Timeout.InfiniteTimeSpan);
            }
        }

        public void Stop()
        {
            lock (gate)
            {
                generation++;
                IsRunning = false;
                timer?.Dispose();
                timer = null;
            }
        }

        void OnTick(int gen)
        {
            lock (gate)
            {
                if (gen != generation || !IsRunning) return;
                if (!IsRepeating)
                {
                    IsRunning = false;
                    timer?.Dispose();
                    timer = null;
                }
            }
            Tick?.Invoke(this, EventArgs.Empty);
        }
    }

    public static class DispatcherExtensions
    {
        public static Task DispatchAsync(this IDispatcher dispatcher, Action action)
        {
            var tcs = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            dispatcher.Dispatch(() =>
            {
                try { action(); tcs.SetResult(null); }
                catch (Exception ex) { tcs.SetException(ex); }
            });
            return tcs.Task;
        }

        public static Task<T> DispatchAsync<T>(this IDispatcher dispatcher, Func<T> func)
        {
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            dispatcher.Dispatch(() =>
            {
                try { tcs.SetResult(func()); }
                catch (Exception ex) { tcs.SetException(ex); }
            });
            return tcs.Task;
        }

        public static Task DispatchAsync(this IDispatcher dispatcher, Func<Task> func)
        {
            var tcs = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            dispatcher.Dispatch(async () =>
            {
                try { await func(); tcs.SetResult(null); }
                catch (Exception ex) { tcs.SetException(ex); }
            });
            return tcs.Task;
        }

        public static Task<T> DispatchAsync<T>(this IDispatcher dispatcher, Func<Task<T>> func)
        {
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            dispatcher.Dispatch(async () =>
            {
                try { tcs.SetResult(await func()); }
                catch (Exception ex) { tcs.SetException(ex); }
            });
            return tcs.Task;
        }
    }
}
