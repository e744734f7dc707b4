// Stand-in for Microsoft.Maui.Controls.ProgressBar, ActivityIndicator, BoxView and GraphicsView (drawing is the renderer's).
namespace Microsoft.Maui.Controls
{
    /// <summary>
    /// Declares bindable properties for progress, activity, box and graphics views, and Progress is
    /// clamped to 0..1 when set. GraphicsView.Invalidate does nothing here, while in MAUI it asks
    /// the platform to redraw the drawable.
    /// </summary>
    public class ProgressBar : View
    {
        public static readonly BindableProperty ProgressProperty = BindableProperty.Create(nameof(Progress), typeof(double), typeof(ProgressBar), 0d,
            coerceValue: (b, v) => Math.Clamp((double)v, 0d, 1d));
        public static readonly BindableProperty ProgressColorProperty = BindableProperty.Create(nameof(ProgressColor), typeof(Color), typeof(ProgressBar), null);

        public double Progress
        {
            get => (double)GetValue(ProgressProperty);
            set => SetValue(ProgressProperty, value);
        }

        public Color ProgressColor
        {
            get => (Color)GetValue(ProgressColorProperty);
            set => SetValue(ProgressColorProperty, value);
        }
    }

    public class ActivityIndicator : View
    {
        public static readonly BindableProperty IsRunningProperty = BindableProperty.Create(nameof(IsRunning), typeof(bool), typeof(ActivityIndicator), false);
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(ActivityIndicator), null);

        public bool IsRunning
        {
            get => (bool)GetValue(IsRunningProperty);
            set => SetValue(IsRunningProperty, value);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }
    }

    public class BoxView : View
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(BoxView), null);

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }
    }

    public class GraphicsView : View
    {
        public static readonly BindableProperty DrawableProperty = BindableProperty.Create(nameof(Drawable), typeof(IDrawable), typeof(GraphicsView), null);

        public IDrawable Drawable
        {
            get => (IDrawable)GetValue(DrawableProperty);
            set => SetValue(DrawableProperty, value);
        }

        // Drawing is the renderer's part.
        public void Invalidate() { }
    }
}
