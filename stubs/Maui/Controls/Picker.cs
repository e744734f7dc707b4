// Stand-in for Microsoft.Maui.Controls.Picker: a choice among items.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Microsoft.Maui.Controls
{
    public class Picker : View
    {
        /// <summary>
        /// Items stays writable here even while ItemsSource is set, and ResetItems overwrites any
        /// edits; in MAUI, Items is locked while ItemsSource is set, and changing it then throws.
        /// </summary>
        readonly ObservableCollection<string> items = new();
        bool updating;

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Picker), null);
        /// <summary>
        /// These text and font properties are Picker's own BindableProperty objects, separate from
        /// TextStyleView's; in MAUI, Picker.TextColorProperty and FontSizeProperty are the same
        /// shared TextElement and FontElement properties that Label and Button use.
        /// </summary>
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Picker), null);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Picker), 14d);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(Picker), FontAttributes.None);
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(Picker), TextAlignment.Start);
        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(Picker), TextAlignment.Center);
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(Picker), null,
            propertyChanged: (b, o, n) => ((Picker)b).OnItemsSourceChanged((IList)o, (IList)n));
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(Picker), -1, BindingMode.TwoWay,
            coerceValue: (b, v) => Math.Clamp((int)v, -1, ((Picker)b).items.Count - 1),
            propertyChanged: (b, o, n) => ((Picker)b).OnSelectedIndexChanged());
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(Picker), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Picker)b).OnSelectedItemChanged(n));

        public Picker()
        {
            items.CollectionChanged += (s, e) =>
            {
                if (ItemsSource == null) SelectedIndex = SelectedIndex;
            };
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        [System.ComponentModel.TypeConverter(typeof(FontSizeConverter))]
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public FontAttributes FontAttributes
        {
            get => (FontAttributes)GetValue(FontAttributesProperty);
            set => SetValue(FontAttributesProperty, value);
        }

        public TextAlignment HorizontalTextAlignment
        {
            get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty);
            set => SetValue(HorizontalTextAlignmentProperty, value);
        }

        public TextAlignment VerticalTextAlignment
        {
            get => (TextAlignment)GetValue(VerticalTextAlignmentProperty);
            set => SetValue(VerticalTextAlignmentProperty, value);
        }

        // The texts shown for the items.
        public IList<string> Items => items;

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        // How an item of ItemsSource is shown; without it, its ToString().
        public BindingBase ItemDisplayBinding { get; set; }

        public event EventHandler SelectedIndexChanged;

        void OnItemsSourceChanged(IList oldSource, IList newSource)
        {
            if (oldSource is INotifyCollectionChanged oldNcc) oldNcc.CollectionChanged -= OnCollectionChanged;
            if (newSource is INotifyCollectionChanged newNcc) newNcc.CollectionChanged += OnCollectionChanged;
            ResetItems();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RunForChange(ResetItems);
        }

        void ResetItems()
        {
            updating = true;
            try
            {
                items.Clear();
                if (ItemsSource != null)
                    foreach (var item in ItemsSource) items.Add(DisplayText(item));
            }
            finally { updating = false; }
            var selected = SelectedItem;
            int index = selected != null && ItemsSource != null ? ItemsSource.IndexOf(selected) : -1;
            if (index >= 0 || selected == null) SelectedIndex = index;
            else SelectedIndex = SelectedIndex;
        }

        /// <summary>
        /// Only ResetItems reads the display text, so changing ItemDisplayBinding here leaves the
        /// shown texts as they are until ItemsSource or its contents change; MAUI's
        /// ItemDisplayBinding setter rebuilds the items at once.
        /// </summary>
        string DisplayText(object item)
        {
            if (ItemDisplayBinding == null || item == null) return item?.ToString();
            var probe = new DisplayProbe();
            probe.SetBinding(DisplayProbe.TextProperty, ItemDisplayBinding);
            probe.BindingContext = item;
            return probe.Text;
        }

        void OnSelectedIndexChanged()
        {
            if (!updating)
            {
                int index = SelectedIndex;
                updating = true;
                try
                {
                    if (ItemsSource != null) SelectedItem = index >= 0 && index < ItemsSource.Count ? ItemsSource[index] : null;
                    else SelectedItem = index >= 0 && index < items.Count ? items[index] : null;
                }
                finally { updating = false; }
            }
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        }

        void OnSelectedItemChanged(object item)
        {
            if (updating) return;
            updating = true;
            try
            {
                SelectedIndex = item == null ? -1 : ItemsSource != null ? ItemsSource.IndexOf(item) : items.IndexOf(item as string);
            }
            finally { updating = false; }
        }

        sealed class DisplayProbe : BindableObject
        {
            public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(DisplayProbe), null);
            public string Text => (string)GetValue(TextProperty);
        }
    }
}
