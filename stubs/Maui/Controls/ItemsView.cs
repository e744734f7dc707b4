// Stand-in for Microsoft.Maui.Controls.ItemsView, StructuredItemsView, SelectableItemsView, CollectionView
// and the items layouts.
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Microsoft.Maui.Controls
{
    public abstract class ItemsView : View
    {
        internal readonly ItemsGenerator generator;
        View emptyView;

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).generator.SetSource((IEnumerable)n));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).generator.Regenerate());
        public static readonly BindableProperty EmptyViewProperty = BindableProperty.Create(nameof(EmptyView), typeof(object), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).UpdateChildren());
        /// <summary>
        /// These three values are only stored in this stub, while MAUI's handlers apply them to the
        /// scrolling and scroll bars of the native list.
        /// </summary>
        public static readonly BindableProperty ItemsUpdatingScrollModeProperty = BindableProperty.Create(nameof(ItemsUpdatingScrollMode), typeof(ItemsUpdatingScrollMode), typeof(ItemsView), ItemsUpdatingScrollMode.KeepItemsInView);
        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BindableProperty.Create(nameof(HorizontalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ItemsView), ScrollBarVisibility.Default);
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create(nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ItemsView), ScrollBarVisibility.Default);

        protected ItemsView()
        {
            generator = new ItemsGenerator(this, () => ItemTemplate, (views, removed) => UpdateChildren(removed));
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

        public object EmptyView
        {
            get => GetValue(EmptyViewProperty);
            set => SetValue(EmptyViewProperty, value);
        }

        public ItemsUpdatingScrollMode ItemsUpdatingScrollMode
        {
            get => (ItemsUpdatingScrollMode)GetValue(ItemsUpdatingScrollModeProperty);
            set => SetValue(ItemsUpdatingScrollModeProperty, value);
        }

        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
            get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty);
            set => SetValue(HorizontalScrollBarVisibilityProperty, value);
        }

        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty);
            set => SetValue(VerticalScrollBarVisibilityProperty, value);
        }

        // The item that a generated view shows.
        public object GetItemForView(View view) => generator.ItemOf(view);

        // Views shown before and after the items (header, footer).
        internal virtual View HeaderView => null;
        internal virtual View FooterView => null;

        internal void UpdateChildren(IReadOnlyList<View> removed = null)
        {
            foreach (var view in removed ?? Array.Empty<View>()) RemoveLogicalChild(view);
            var wanted = new List<View>();
            if (HeaderView != null) wanted.Add(HeaderView);
            var items = generator.Views;
            wanted.AddRange(items);
            if (items.Count == 0)
            {
                var empty = EmptyView as View ?? (EmptyView is string text ? emptyView as Label ?? new Label { Text = text } : null);
                if (empty is Label l && EmptyView is string t) l.Text = t;
                emptyView = empty;
                if (empty != null) wanted.Add(empty);
            }
            if (FooterView != null) wanted.Add(FooterView);
            foreach (var child in LogicalChildrenInternal.ToList())
                if (!wanted.Contains(child)) RemoveLogicalChild(child);
            for (int i = 0; i < wanted.Count; i++)
            {
                if (ReferenceEquals(wanted[i].Parent, this) && LogicalChildrenInternal.Contains(wanted[i])) MoveLogicalChild(wanted[i], i);
                else InsertLogicalChild(i, wanted[i]);
            }
        }
    }

    public class StructuredItemsView : ItemsView
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(object), typeof(StructuredItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).UpdateChildren());
        public static readonly BindableProperty FooterProperty = BindableProperty.Create(nameof(Footer), typeof(object), typeof(StructuredItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).UpdateChildren());
        public static readonly BindableProperty ItemsLayoutProperty = BindableProperty.Create(nameof(ItemsLayout), typeof(IItemsLayout), typeof(StructuredItemsView), null,
            defaultValueCreator: b => new LinearItemsLayout(ItemsLayoutOrientation.Vertical));

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public object Footer
        {
            get => GetValue(FooterProperty);
            set => SetValue(FooterProperty, value);
        }

        public IItemsLayout ItemsLayout
        {
            get => (IItemsLayout)GetValue(ItemsLayoutProperty);
            set => SetValue(ItemsLayoutProperty, value);
        }

        /// <summary>
        /// A Header or Footer that is not a View adds no child here, while MAUI also shows a string
        /// or data object, as text or through HeaderTemplate and FooterTemplate.
        /// </summary>
        internal override View HeaderView => Header as View;
        internal override View FooterView => Footer as View;
    }

    public class SelectableItemsView : StructuredItemsView
    {
        bool updatingSelection;

        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SelectableItemsView), SelectionMode.None);
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SelectableItemsView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SelectableItemsView)b).OnSelectedItemChanged(o, n));
        public static readonly BindableProperty SelectedItemsProperty = BindableProperty.Create(nameof(SelectedItems), typeof(IList<object>), typeof(SelectableItemsView), null, BindingMode.OneWay,
            defaultValueCreator: b => ((SelectableItemsView)b).CreateSelectedItems());
        public static readonly BindableProperty SelectionChangedCommandProperty = BindableProperty.Create(nameof(SelectionChangedCommand), typeof(ICommand), typeof(SelectableItemsView), null);
        public static readonly BindableProperty SelectionChangedCommandParameterProperty = BindableProperty.Create(nameof(SelectionChangedCommandParameter), typeof(object), typeof(SelectableItemsView), null);

        public SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public IList<object> SelectedItems
        {
            get => (IList<object>)GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        public ICommand SelectionChangedCommand
        {
            get => (ICommand)GetValue(SelectionChangedCommandProperty);
            set => SetValue(SelectionChangedCommandProperty, value);
        }

        public object SelectionChangedCommandParameter
        {
            get => GetValue(SelectionChangedCommandParameterProperty);
            set => SetValue(SelectionChangedCommandParameterProperty, value);
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        IList<object> CreateSelectedItems()
        {
            var list = new ObservableCollection<object>();
            list.CollectionChanged += (s, e) =>
            {
                if (updatingSelection) return;
                // The previous selection here is only the removed items, not the whole selection
                // before the change as in MAUI. Adding B to a selection of A gives previous [] and
                // current [A, B], where MAUI gives previous [A]. Removing A from [A, B] gives
                // previous [A], where MAUI gives [A, B]. Clear raises a Reset with no OldItems, so
                // its previous list is empty too.
                var previous = e.OldItems?.Cast<object>().ToList() ?? new List<object>();
                RaiseSelectionChanged(previous, list.ToList());
            };
            return list;
        }

        void OnSelectedItemChanged(object oldItem, object newItem)
        {
            if (SelectionMode == SelectionMode.Multiple) return;
            RaiseSelectionChanged(oldItem == null ? new List<object>() : new List<object> { oldItem },
                newItem == null ? new List<object>() : new List<object> { newItem });
        }

        void RaiseSelectionChanged(IReadOnlyList<object> previous, IReadOnlyList<object> current)
        {
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(previous, current));
            var command = SelectionChangedCommand;
            if (command != null && command.CanExecute(SelectionChangedCommandParameter))
                command.Execute(SelectionChangedCommandParameter);
        }

        // The person chose an item (a tap on its view).
        public void SelectItem(object item)
        {
            switch (SelectionMode)
            {
                case SelectionMode.Single:
                    SelectedItem = item;
                    break;
                case SelectionMode.Multiple:
                    if (SelectedItems.Contains(item)) SelectedItems.Remove(item);
                    else SelectedItems.Add(item);
                    break;
            }
        }
    }

    public class CollectionView : SelectableItemsView
    {
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(IReadOnlyList<object> previousSelection, IReadOnlyList<object> currentSelection)
        {
            PreviousSelection = previousSelection;
            CurrentSelection = currentSelection;
        }

        public IReadOnlyList<object> PreviousSelection { get; }
        public IReadOnlyList<object> CurrentSelection { get; }
    }

    public interface IItemsLayout
    {
    }

    public abstract class ItemsLayout : BindableObject, IItemsLayout
    {
        protected ItemsLayout(ItemsLayoutOrientation orientation) => Orientation = orientation;

        public ItemsLayoutOrientation Orientation { get; }
    }

    public class LinearItemsLayout : ItemsLayout
    {
        public static readonly BindableProperty ItemSpacingProperty = BindableProperty.Create(nameof(ItemSpacing), typeof(double), typeof(LinearItemsLayout), 0d);

        public LinearItemsLayout(ItemsLayoutOrientation orientation) : base(orientation) { }

        public static readonly IItemsLayout Vertical = new LinearItemsLayout(ItemsLayoutOrientation.Vertical);
        public static readonly IItemsLayout Horizontal = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal);

        public double ItemSpacing
        {
            get => (double)GetValue(ItemSpacingProperty);
            set => SetValue(ItemSpacingProperty, value);
        }
    }

    public class GridItemsLayout : ItemsLayout
    {
        public static readonly BindableProperty SpanProperty = BindableProperty.Create(nameof(Span), typeof(int), typeof(GridItemsLayout), 1,
            validateValue: (b, v) => (int)v >= 1);
        public static readonly BindableProperty HorizontalItemSpacingProperty = BindableProperty.Create(nameof(HorizontalItemSpacing), typeof(double), typeof(GridItemsLayout), 0d);
        public static readonly BindableProperty VerticalItemSpacingProperty = BindableProperty.Create(nameof(VerticalItemSpacing), typeof(double), typeof(GridItemsLayout), 0d);

        public GridItemsLayout(ItemsLayoutOrientation orientation) : base(orientation) { }

        public GridItemsLayout(int span, ItemsLayoutOrientation orientation) : base(orientation) => Span = span;

        public int Span
        {
            get => (int)GetValue(SpanProperty);
            set => SetValue(SpanProperty, value);
        }

        public double HorizontalItemSpacing
        {
            get => (double)GetValue(HorizontalItemSpacingProperty);
            set => SetValue(HorizontalItemSpacingProperty, value);
        }

        public double VerticalItemSpacing
        {
            get => (double)GetValue(VerticalItemSpacingProperty);
            set => SetValue(VerticalItemSpacingProperty, value);
        }
    }
}
