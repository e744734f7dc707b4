// Stand-in for Microsoft.Maui.Controls.Border and ScrollView.
using System.ComponentModel;

namespace Microsoft.Maui.Controls
{
    /// <summary>
    /// MAUI's Border also has StrokeDashArray, StrokeDashOffset, StrokeLineCap, StrokeLineJoin and
    /// StrokeMiterLimit, which this stub lacks.
    /// </summary>
    [ContentProperty(nameof(Content))]
    public class Border : View
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(Border), null,
            propertyChanged: (b, o, n) =>
            {
                var border = (Border)b;
                if (o is View old) border.RemoveLogicalChild(old);
                if (n is View view) border.AddLogicalChild(view);
            });
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Border), default(Thickness));
        public static readonly BindableProperty StrokeProperty = BindableProperty.Create(nameof(Stroke), typeof(Brush), typeof(Border), null);
        public static readonly BindableProperty StrokeThicknessProperty = BindableProperty.Create(nameof(StrokeThickness), typeof(double), typeof(Border), 1d);
        public static readonly BindableProperty StrokeShapeProperty = BindableProperty.Create(nameof(StrokeShape), typeof(IShape), typeof(Border), null);

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }

        public Brush Stroke
        {
            get => (Brush)GetValue(StrokeProperty);
            set => SetValue(StrokeProperty, value);
        }

        public double StrokeThickness
        {
            get => (double)GetValue(StrokeThicknessProperty);
            set => SetValue(StrokeThicknessProperty, value);
        }

        [TypeConverter(typeof(Shapes.StrokeShapeTypeConverter))]
        public IShape StrokeShape
        {
            get => (IShape)GetValue(StrokeShapeProperty);
            set => SetValue(StrokeShapeProperty, value);
        }
    }

    /// <summary>
    /// MAUI's ScrollView also has ScrollX, ScrollY, a Scrolled event and ScrollToAsync, which this
    /// stub lacks.
    /// </summary>
    [ContentProperty(nameof(Content))]
    public class ScrollView : View
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ScrollView), null,
            propertyChanged: (b, o, n) =>
            {
                var scroll = (ScrollView)b;
                if (o is View old) scroll.RemoveLogicalChild(old);
                if (n is View view) scroll.AddLogicalChild(view);
            });
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(ScrollOrientation), typeof(ScrollView), ScrollOrientation.Vertical);
        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BindableProperty.Create(nameof(HorizontalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ScrollView), ScrollBarVisibility.Default);
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create(nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ScrollView), ScrollBarVisibility.Default);

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public ScrollOrientation Orientation
        {
            get => (ScrollOrientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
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
    }
}
