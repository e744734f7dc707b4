// Stand-in for Microsoft.Maui.Controls.DependencyService: a registry of the platform's implementations.
using System.Collections.Concurrent;

namespace Microsoft.Maui.Controls
{
    public static class DependencyService
    {
        static readonly ConcurrentDictionary<Type, object> services = new();

        public static void RegisterSingleton<T>(T instance) where T : class => services[typeof(T)] = instance;

        /// <summary>
        /// Only RegisterSingleton instances are found here; MAUI also finds Dependency-attribute
        /// registrations.
        /// </summary>
        public static T Get<T>() where T : class => services.TryGetValue(typeof(T), out var o) ? (T)o : null;
    }
}
