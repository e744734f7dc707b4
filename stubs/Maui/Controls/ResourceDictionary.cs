// Stand-in for Microsoft.Maui.Controls.ResourceDictionary.
using System.Collections;

namespace Microsoft.Maui.Controls
{
    public class ResourceDictionary : IDictionary<string, object>
    {
        readonly Dictionary<string, object> inner = new();
        readonly List<ResourceDictionary> merged = new();

        public ICollection<ResourceDictionary> MergedDictionaries => merged;

        /// <summary>
        /// Here Source is only a stored value, and setting it loads nothing into this dictionary or
        /// MergedDictionaries; in MAUI, Source names a XAML resource dictionary that is loaded.
        /// </summary>
        public Uri Source { get; set; }

        public object this[string key]
        {
            get
            {
                if (TryGetValue(key, out var value)) return value;
                throw new KeyNotFoundException($"The resource '{key}' is not present in the dictionary.");
            }
            set => inner[key] = value;
        }

        public ICollection<string> Keys => inner.Keys;
        public ICollection<object> Values => inner.Values;
        public int Count => inner.Count;
        public bool IsReadOnly => false;

        public void Add(string key, object value) => inner.Add(key, value);

        // A Style without key applies to its TargetType: it is kept under the type's full name.
        public void Add(Style style) => inner[style.TargetType.FullName] = style;

        public void Add(ResourceDictionary mergedResourceDictionary) => merged.Add(mergedResourceDictionary);

        public void Add(KeyValuePair<string, object> item) => inner.Add(item.Key, item.Value);

        public bool ContainsKey(string key) => TryGetValue(key, out _);

        public bool TryGetValue(string key, out object value)
        {
            if (key != null && inner.TryGetValue(key, out value)) return true;
            for (int i = merged.Count - 1; i >= 0; i--)
                if (merged[i].TryGetValue(key, out value)) return true;
            value = null;
            return false;
        }

        public bool Remove(string key) => inner.Remove(key);
        public bool Remove(KeyValuePair<string, object> item) => ((ICollection<KeyValuePair<string, object>>)inner).Remove(item);
        public void Clear() => inner.Clear();
        public bool Contains(KeyValuePair<string, object> item) => ((ICollection<KeyValuePair<string, object>>)inner).Contains(item);
        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) => ((ICollection<KeyValuePair<string, object>>)inner).CopyTo(array, arrayIndex);
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => inner.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
