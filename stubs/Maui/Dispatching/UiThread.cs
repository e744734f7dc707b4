// Stand-in for the platform's UI thread (MAUI's Dispatcher implementations): one thread of its own,
// started on first use, with a SynchronizationContext so that awaits on it resume on it.
using System.Collections.Concurrent;

namespace Microsoft.Maui.Dispatching
{
    internal static class UiThread
    {
        static readonly BlockingCollection<(SendOrPostCallback callback, object state)> queue = new();
        static readonly object gate = new();
        static Thread thread;
        static UiSynchronizationContext context;

        public static bool IsCurrent
        {
            get { EnsureStarted(); return Thread.CurrentThread == thread; }
        }

        public static SynchronizationContext Context
        {
            get { EnsureStarted(); return context; }
        }

        public static void Post(SendOrPostCallback callback, object state)
        {
            EnsureStarted();
            queue.Add((callback, state));
        }

        public static void Post(Action action) => Post(_ => action(), null);

        static void EnsureStarted()
        {
            if (thread != null) return;
            lock (gate)
            {
                if (thread != null) return;
                context = new UiSynchronizationContext();
                var t = new Thread(Run) { IsBackground = true, Name = "UI thread" };
                t.Start();
                thread = t;
            }
        }

        static void Run()
        {
            SynchronizationContext.SetSynchronizationContext(context);
            foreach (var (callback, state) in queue.GetConsumingEnumerable())
            {
                try
                {
                    callback(state);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("Unhandled exception on the UI thread: " + ex);
                }
            }
        }

        sealed class UiSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => UiThread.Post(d, state);

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsCurrent) { d(state); return; }
                using var done = new ManualResetEventSlim();
                Exception error = null;
                UiThread.Post(_ =>
                {
                    try { d(state); }
                    catch (Exception ex) { error = ex; }
                    finally { done.Set(); }
                }, null);
                done.Wait();
                if (error != null) throw error;
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
