// Stand-in for the part of Microsoft.Maui.Controls that makes one view per item of an ItemsSource
// (CollectionView, ListView, BindableLayout) and keeps the views in step with INotifyCollectionChanged.
using System.Collections;
using System.Collections.Specialized;

namespace Microsoft.Maui.Controls
{
    internal sealed class ItemsGenerator
    {
        readonly BindableObject container;
        readonly Func<DataTemplate> template;
        readonly Action<IReadOnlyList<View>, IReadOnlyList<View>> apply;
        readonly List<(object item, View view)> entries = new();
        IEnumerable source;

        // apply(views, removed): show the views in this order; the removed ones are gone.
        public ItemsGenerator(BindableObject container, Func<DataTemplate> template, Action<IReadOnlyList<View>, IReadOnlyList<View>> apply)
        {
            this.container = container;
            this.template = template;
            this.apply = apply;
        }

        public IReadOnlyList<View> Views => entries.Select(e => e.view).ToList();

        public IReadOnlyList<object> Items => entries.Select(e => e.item).ToList();

        public object ItemOf(View view) => entries.FirstOrDefault(e => ReferenceEquals(e.view, view)).item;

        public void SetSource(IEnumerable newSource)
        {
            if (source is INotifyCollectionChanged oldNcc) oldNcc.CollectionChanged -= OnCollectionChanged;
            source = newSource;
            if (source is INotifyCollectionChanged newNcc) newNcc.CollectionChanged += OnCollectionChanged;
            Sync();
        }

        // A new template: every view is made again.
        public void Regenerate()
        {
            var removed = entries.Select(e => e.view).ToList();
            entries.Clear();
            apply(Array.Empty<View>(), removed);
            Sync();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            container.RunForChange(Sync);
        }

        // Views of items that stay are kept; new items get new views; views of items that went are removed.
        public void Sync()
        {
            var items = new List<object>();
            if (source != null)
            {
                lock (source is ICollection c ? c.SyncRoot ?? source : source)
                    foreach (var item in source) items.Add(item);
            }
            var old = new List<(object item, View view)>(entries);
            var next = new List<(object item, View view)>();
            foreach (var item in items)
            {
                int found = old.FindIndex(e => SameItem(e.item, item));
                if (found >= 0)
                {
                    next.Add((item, old[found].view));
                    old.RemoveAt(found);
                }
                else
                    next.Add((item, template().CreateViewFor(item, container)));
            }
            entries.Clear();
            entries.AddRange(next);
            apply(next.Select(e => e.view).ToList(), old.Select(e => e.view).ToList());
        }

        static bool SameItem(object a, object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (a == null || b == null) return false;
            return (a.GetType().IsValueType || a is string) && a.Equals(b);
        }

        // Shows the item views as logical children of owner, starting at the given child index.
        public static void ApplyAsChildren(Element owner, int start, IReadOnlyList<View> views, IReadOnlyList<View> removed)
        {
            foreach (var view in removed) owner.RemoveLogicalChild(view);
            for (int i = 0; i < views.Count; i++)
            {
                var view = views[i];
                if (ReferenceEquals(view.Parent, owner)) owner.MoveLogicalChild(view, start + i);
                else owner.InsertLogicalChild(start + i, view);
            }
        }
    }
}
