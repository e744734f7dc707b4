// Stand-in for Microsoft.Maui.Storage.Preferences (MAUI Essentials): kept in preferences.json in the app data folder.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Microsoft.Maui.Storage
{
    public interface IPreferences
    {
        bool ContainsKey(string key, string sharedName = null);
        void Remove(string key, string sharedName = null);
        void Clear(string sharedName = null);
        void Set<T>(string key, T value, string sharedName = null);
        T Get<T>(string key, T defaultValue, string sharedName = null);
    }

    public static class Preferences
    {
        /// <summary>
        /// Values are kept in a JSON file under FileSystem.AppDataDirectory, one file for each
        /// sharedName, and the file is read again and rewritten on every call, unlike MAUI, which
        /// uses each platform's own preference store.
        /// </summary>
        public static IPreferences Default { get; } = new JsonPreferences();

        /// <summary>
        /// Unlike MAUI, these static members take no sharedName argument, so through them only the
        /// default store can be reached.
        /// </summary>
        public static bool ContainsKey(string key) => Default.ContainsKey(key);
        public static void Remove(string key) => Default.Remove(key);
        public static void Clear() => Default.Clear();

        public static string Get(string key, string defaultValue) => Default.Get(key, defaultValue);
        public static bool Get(string key, bool defaultValue) => Default.Get(key, defaultValue);
        public static int Get(string key, int defaultValue) => Default.Get(key, defaultValue);
        public static double Get(string key, double defaultValue) => Default.Get(key, defaultValue);
        public static float Get(string key, float defaultValue) => Default.Get(key, defaultValue);
        public static long Get(string key, long defaultValue) => Default.Get(key, defaultValue);
        public static DateTime Get(string key, DateTime defaultValue) => Default.Get(key, defaultValue);

        public static void Set(string key, string value) => Default.Set(key, value);
        public static void Set(string key, bool value) => Default.Set(key, value);
        public static void Set(string key, int value) => Default.Set(key, value);
        public static void Set(string key, double value) => Default.Set(key, value);
        public static void Set(string key, float value) => Default.Set(key, value);
        public static void Set(string key, long value) => Default.Set(key, value);
        public static void Set(string key, DateTime value) => Default.Set(key, value);

        sealed class JsonPreferences : IPreferences
        {
            readonly object gate = new();

            static string FilePath(string sharedName)
                => Path.Combine(FileSystem.AppDataDirectory, string.IsNullOrEmpty(sharedName) ? "preferences.json" : sharedName + ".preferences.json");

            static JsonObject Load(string sharedName)
            {
                string path = FilePath(sharedName);
                if (!File.Exists(path)) return new JsonObject();
                try { return JsonNode.Parse(File.ReadAllText(path)) as JsonObject ?? new JsonObject(); }
                catch (JsonException) { return new JsonObject(); }
            }

            static void Save(JsonObject values, string sharedName)
                => File.WriteAllText(FilePath(sharedName), values.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));

            public bool ContainsKey(string key, string sharedName = null)
            {
                lock (gate) return Load(sharedName).ContainsKey(key);
            }

            public void Remove(string key, string sharedName = null)
            {
                lock (gate)
                {
                    var values = Load(sharedName);
                    if (values.Remove(key)) Save(values, sharedName);
                }
            }

            public void Clear(string sharedName = null)
            {
                lock (gate) Save(new JsonObject(), sharedName);
            }

            /// <summary>
            /// Any value that System.Text.Json can serialize is stored here, whereas MAUI accepts
            /// only a fixed set of types and throws NotSupportedException for others.
            /// </summary>
            public void Set<T>(string key, T value, string sharedName = null)
            {
                lock (gate)
                {
                    var values = Load(sharedName);
                    if (value == null) values.Remove(key);
                    else values[key] = JsonSerializer.SerializeToNode(value);
                    Save(values, sharedName);
                }
            }

            public T Get<T>(string key, T defaultValue, string sharedName = null)
            {
                lock (gate)
                {
                    var values = Load(sharedName);
                    if (!values.TryGetPropertyValue(key, out var node) || node == null) return defaultValue;
                    try { return node.Deserialize<T>(); }
                    catch (Exception ex) when (ex is JsonException || ex is InvalidOperationException || ex is FormatException) { return defaultValue; }
                }
            }
        }
    }
}
