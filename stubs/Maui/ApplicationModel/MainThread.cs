// Stand-in for Microsoft.Maui.ApplicationModel.MainThread (MAUI Essentials): the stand-in's one UI thread.
using Microsoft.Maui.Dispatching;

namespace Microsoft.Maui.ApplicationModel
{
    public static class MainThread
    {
        public static bool IsMainThread => UiThread.IsCurrent;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread) action();
            else UiThread.Post(action);
        }

        public static Task InvokeOnMainThreadAsync(Action action)
        {
            if (IsMainThread) { action(); return Task.CompletedTask; }
            return Dispatcher.UI.DispatchAsync(action);
        }

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<T> func)
        {
            if (IsMainThread) return Task.FromResult(func());
            return Dispatcher.UI.DispatchAsync(func);
        }

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask)
        {
            if (IsMainThread) return funcTask();
            return Dispatcher.UI.DispatchAsync(funcTask);
        }

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask)
        {
            if (IsMainThread) return funcTask();
            return Dispatcher.UI.DispatchAsync(funcTask);
        }
    }
}
