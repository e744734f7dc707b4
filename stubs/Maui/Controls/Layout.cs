// Stand-in for Microsoft.Maui.Controls.Layout and the stack layouts: views in order (placing them is the renderer's).
using System.Collections;

namespace Microsoft.Maui.Controls
{
    [ContentProperty(nameof(Children))]
    public abstract class Layout : View, IList<IView>
    {
        readonly ChildCollection<IView> children;

        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Layout), default(Thickness));

        protected Layout() => children = new ChildCollection<IView>(this);

        public IList<IView> Children => children;

        public Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }

        public int Count => children.Count;
        public bool IsReadOnly => false;

        public IView this[int index]
        {
            get => children[index];
            set => children[index] = value;
        }

        public void Add(IView child)
        {
            if (child != null) children.Add(child);
        }

        public void Clear() => children.Clear();
        public bool Contains(IView item) => children.Contains(item);
        public void CopyTo(IView[] array, int arrayIndex) => children.CopyTo(array, arrayIndex);
        public int IndexOf(IView item) => children.IndexOf(item);
        public void Insert(int index, IView item) => children.Insert(index, item);
        public bool Remove(IView item) => children.Remove(item);
        public void RemoveAt(int index) => children.RemoveAt(index);
        public IEnumerator<IView> GetEnumerator() => children.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class StackBase : Layout
    {
        public static readonly BindableProperty SpacingProperty = BindableProperty.Create(nameof(Spacing), typeof(double), typeof(StackBase), 0d);

        public double Spacing
        {
            get => (double)GetValue(SpacingProperty);
            set => SetValue(SpacingProperty, value);
        }
    }

    /// <summary>
    /// Unlike MAUI, where VerticalStackLayout creates a layout manager that measures and arranges
    /// its children top to bottom, this class adds nothing to StackBase; HorizontalStackLayout
    /// below differs from it only by its type.
    /// </summary>
    public class VerticalStackLayout : StackBase
    {
    }

    public class HorizontalStackLayout : StackBase
    {
    }

    public class StackLayout : StackBase
    {
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(StackOrientation), typeof(StackLayout), StackOrientation.Vertical);

        public StackOrientation Orientation
        {
            get => (StackOrientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }
    }

    public class FlexLayout : Layout
    {
        public static readonly BindableProperty DirectionProperty = BindableProperty.Create(nameof(Direction), typeof(Microsoft.Maui.Layouts.FlexDirection), typeof(FlexLayout), Microsoft.Maui.Layouts.FlexDirection.Row);
        public static readonly BindableProperty WrapProperty = BindableProperty.Create(nameof(Wrap), typeof(Microsoft.Maui.Layouts.FlexWrap), typeof(FlexLayout), Microsoft.Maui.Layouts.FlexWrap.NoWrap);
        public static readonly BindableProperty JustifyContentProperty = BindableProperty.Create(nameof(JustifyContent), typeof(Microsoft.Maui.Layouts.FlexJustify), typeof(FlexLayout), Microsoft.Maui.Layouts.FlexJustify.Start);
        public static readonly BindableProperty AlignContentProperty = BindableProperty.Create(nameof(AlignContent), typeof(Microsoft.Maui.Layouts.FlexAlignContent), typeof(FlexLayout), Microsoft.Maui.Layouts.FlexAlignContent.Stretch);
        public static readonly BindableProperty AlignItemsProperty = BindableProperty.Create(nameof(AlignItems), typeof(Microsoft.Maui.Layouts.FlexAlignItems), typeof(FlexLayout), Microsoft.Maui.Layouts.FlexAlignItems.Stretch);

        public Microsoft.Maui.Layouts.FlexDirection Direction
        {
            get => (Microsoft.Maui.Layouts.FlexDirection)GetValue(DirectionProperty);
            set => SetValue(DirectionProperty, value);
        }

        public Microsoft.Maui.Layouts.FlexWrap Wrap
        {
            get => (Microsoft.Maui.Layouts.FlexWrap)GetValue(WrapProperty);
            set => SetValue(WrapProperty, value);
        }

        public Microsoft.Maui.Layouts.FlexJustify JustifyContent
        {
            get => (Microsoft.Maui.Layouts.FlexJustify)GetValue(JustifyContentProperty);
            set => SetValue(JustifyContentProperty, value);
        }

        public Microsoft.Maui.Layouts.FlexAlignContent AlignContent
        {
            get => (Microsoft.Maui.Layouts.FlexAlignContent)GetValue(AlignContentProperty);
            set => SetValue(AlignContentProperty, value);
        }

        public Microsoft.Maui.Layouts.FlexAlignItems AlignItems
        {
            get => (Microsoft.Maui.Layouts.FlexAlignItems)GetValue(AlignItemsProperty);
            set => SetValue(AlignItemsProperty, value);
        }
    }
}
