// Stand-in for Microsoft.Maui.Controls.ListView: rows made from an ItemsSource, tapped and selected.
using System.Collections;

namespace Microsoft.Maui.Controls
{
    public enum ListViewSelectionMode
    {
        None,
        Single,
    }

    public class ListView : View
    {
        readonly ItemsGenerator generator;

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).generator.SetSource((IEnumerable)n));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).generator.Regenerate());
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ListView), null, BindingMode.OneWayToSource,
            propertyChanged: (b, o, n) => ((ListView)b).OnSelectedItemChanged(n));
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(ListViewSelectionMode), typeof(ListView), ListViewSelectionMode.Single);

        public ListView()
        {
            generator = new ItemsGenerator(this, () => ItemTemplate, (views, removed) => ItemsGenerator.ApplyAsChildren(this, 0, views, removed));
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public ListViewSelectionMode SelectionMode
        {
            get => (ListViewSelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;
        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        void OnSelectedItemChanged(object item)
        {
            var items = generator.Items;
            int index = -1;
            for (int i = 0; i < items.Count; i++)
                if (Equals(items[i], item)) { index = i; break; }
            ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(item, index));
        }

        // The person tapped a row.
        public void NotifyRowTapped(int index)
        {
            var items = generator.Items;
            if (index < 0 || index >= items.Count) return;
            var item = items[index];
            if (SelectionMode == ListViewSelectionMode.Single) SelectedItem = item;
            // This stub has no grouping, so Group is always null; MAUI passes the row's group when
            // IsGroupingEnabled is set.
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(null, item, index));
        }
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object group, object item, int itemIndex)
        {
            Group = group;
            Item = item;
            ItemIndex = itemIndex;
        }

        public object Group { get; }
        public object Item { get; }
        public int ItemIndex { get; }
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem, int selectedItemIndex)
        {
            SelectedItem = selectedItem;
            SelectedItemIndex = selectedItemIndex;
        }

        public object SelectedItem { get; }
        public int SelectedItemIndex { get; }
    }
}
