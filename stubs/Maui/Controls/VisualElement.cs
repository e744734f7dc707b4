// Stand-in for Microsoft.Maui.Controls.NavigableElement, VisualElement and View.
using System.ComponentModel;

namespace Microsoft.Maui.Controls
{
    public class NavigableElement : Element
    {
        INavigation navigation;

        public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(NavigableElement), null,
            propertyChanged: (b, o, n) => ((NavigableElement)b).OnStyleChanged((Style)o, (Style)n));

        public INavigation Navigation
        {
            get => navigation ??= new NavigationProxy(this);
            internal set => navigation = value;
        }

        public Style Style
        {
            get => (Style)GetValue(StyleProperty);
            set => SetValue(StyleProperty, value);
        }

        Style implicitStyle;

        void OnStyleChanged(Style oldStyle, Style newStyle)
        {
            if (oldStyle != null) UnapplyStyle(oldStyle);
            else if (implicitStyle != null) { UnapplyStyle(implicitStyle); implicitStyle = null; }
            if (newStyle != null) ApplyStyle(newStyle);
        }

        void ApplyStyle(Style style)
        {
            foreach (var setter in style.AllSetters()) setter.ApplyFromStyle(this);
            if (this is VisualElement ve)
            {
                foreach (var trigger in style.Triggers) ve.Triggers.Add(trigger);
                foreach (var behavior in style.Behaviors) ve.Behaviors.Add(behavior);
            }
        }

        void UnapplyStyle(Style style)
        {
            if (this is VisualElement ve)
            {
                foreach (var trigger in style.Triggers) ve.Triggers.Remove(trigger);
                foreach (var behavior in style.Behaviors) ve.Behaviors.Remove(behavior);
            }
            foreach (var setter in style.AllSetters()) setter.UnapplyFromStyle(this);
        }

        // An implicit style (a Style kept under its TargetType) applies to an element without its own Style.
        protected override void OnParentSet()
        {
            base.OnParentSet();
            // The implicit style is looked up only once, when the parent is set and no style is in
            // place. Later resource changes don't reach it, and setting Style back to null leaves
            // no style applied. MAUI tracks the implicit style as a dynamic resource and applies
            // it again whenever the explicit Style is null.
            if (Style != null || implicitStyle != null || Parent == null) return;
            for (var type = GetType(); type != null && type != typeof(Element); type = type.BaseType)
            {
                if (TryGetResource(type.FullName, out var found) && found is Style style && (type == GetType() || style.ApplyToDerivedTypes))
                {
                    implicitStyle = style;
                    ApplyStyle(style);
                    return;
                }
            }
        }
    }

    public partial class VisualElement : NavigableElement, IResourcesProvider, IView
    {
        ResourceDictionary resources;
        AttachedCollection<Behavior> behaviors;
        AttachedCollection<TriggerBase> triggers;
        bool isLoaded;

        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(VisualElement), true);
        /// <summary>
        /// Opacity is not clamped in this stub, so a value of 1.5 reads back as 1.5; MAUI coerces
        /// Opacity into the range 0 to 1, where it would read back as 1.
        /// </summary>
        public static readonly BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement), null);
        public static readonly BindableProperty BackgroundProperty = BindableProperty.Create(nameof(Background), typeof(Brush), typeof(VisualElement), null);
        public static readonly BindableProperty WidthRequestProperty = BindableProperty.Create(nameof(WidthRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create(nameof(HeightRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty MinimumWidthRequestProperty = BindableProperty.Create(nameof(MinimumWidthRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty MinimumHeightRequestProperty = BindableProperty.Create(nameof(MinimumHeightRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty MaximumWidthRequestProperty = BindableProperty.Create(nameof(MaximumWidthRequest), typeof(double), typeof(VisualElement), double.PositiveInfinity);
        public static readonly BindableProperty MaximumHeightRequestProperty = BindableProperty.Create(nameof(MaximumHeightRequest), typeof(double), typeof(VisualElement), double.PositiveInfinity);
        public static readonly BindableProperty InputTransparentProperty = BindableProperty.Create(nameof(InputTransparent), typeof(bool), typeof(VisualElement), false);
        public static readonly BindableProperty IsFocusedProperty = BindableProperty.Create(nameof(IsFocused), typeof(bool), typeof(VisualElement), false);

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        public bool IsEnabled
        {
            get => (bool)GetValue(IsEnabledProperty) && IsEnabledCore;
            set => SetValue(IsEnabledProperty, value);
        }

        // What else than IsEnabled may switch an element off (a button's command).
        protected virtual bool IsEnabledCore => true;

        public double Opacity
        {
            get => (double)GetValue(OpacityProperty);
            set => SetValue(OpacityProperty, value);
        }

        public Color BackgroundColor
        {
            get => (Color)GetValue(BackgroundColorProperty);
            set => SetValue(BackgroundColorProperty, value);
        }

        public Brush Background
        {
            get => (Brush)GetValue(BackgroundProperty);
            set => SetValue(BackgroundProperty, value);
        }

        public double WidthRequest
        {
            get => (double)GetValue(WidthRequestProperty);
            set => SetValue(WidthRequestProperty, value);
        }

        public double HeightRequest
        {
            get => (double)GetValue(HeightRequestProperty);
            set => SetValue(HeightRequestProperty, value);
        }

        public double MinimumWidthRequest
        {
            get => (double)GetValue(MinimumWidthRequestProperty);
            set => SetValue(MinimumWidthRequestProperty, value);
        }

        public double MinimumHeightRequest
        {
            get => (double)GetValue(MinimumHeightRequestProperty);
            set => SetValue(MinimumHeightRequestProperty, value);
        }

        public double MaximumWidthRequest
        {
            get => (double)GetValue(MaximumWidthRequestProperty);
            set => SetValue(MaximumWidthRequestProperty, value);
        }

        public double MaximumHeightRequest
        {
            get => (double)GetValue(MaximumHeightRequestProperty);
            set => SetValue(MaximumHeightRequestProperty, value);
        }

        public bool InputTransparent
        {
            get => (bool)GetValue(InputTransparentProperty);
            set => SetValue(InputTransparentProperty, value);
        }

        public bool IsFocused => (bool)GetValue(IsFocusedProperty);

        public bool IsResourcesCreated => resources != null;

        public ResourceDictionary Resources
        {
            get => resources ??= new ResourceDictionary();
            set => resources = value;
        }

        public IList<Behavior> Behaviors => behaviors ??= new AttachedCollection<Behavior>(this);

        public IList<TriggerBase> Triggers => triggers ??= new AttachedCollection<TriggerBase>(this);

        // Size and place are the renderer's: the host may lay an element out with Layout(Rect).
        public double X { get; private set; }
        public double Y { get; private set; }
        public double Width { get; private set; } = -1;
        public double Height { get; private set; } = -1;
        public Rect Bounds => new Rect(X, Y, Width, Height);
        public bool IsLoaded => isLoaded;

        public event EventHandler SizeChanged;
        public event EventHandler<FocusEventArgs> Focused;
        public event EventHandler<FocusEventArgs> Unfocused;
        public event EventHandler Loaded;
        public event EventHandler Unloaded;

        public void Layout(Rect bounds)
        {
            bool sized = bounds.Width != Width || bounds.Height != Height;
            X = bounds.X;
            Y = bounds.Y;
            Width = bounds.Width;
            Height = bounds.Height;
            if (sized)
            {
                OnSizeAllocated(Width, Height);
                SizeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected virtual void OnSizeAllocated(double width, double height) { }

        /// <summary>
        /// Focus always succeeds in this stub: it sets IsFocused and raises Focused at once, with
        /// no platform view involved. In MAUI the handler decides, and Focus can return false.
        /// </summary>
        public bool Focus()
        {
            if (IsFocused) return true;
            SetValue(IsFocusedProperty, true);
            Focused?.Invoke(this, new FocusEventArgs(this, true));
            return true;
        }

        /// <summary>
        /// Unfocus sets IsFocused to false and raises Unfocused on every call, even when the
        /// element had no focus; in MAUI the request goes to the handler instead.
        /// </summary>
        public void Unfocus()
        {
            SetValue(IsFocusedProperty, false);
            Unfocused?.Invoke(this, new FocusEventArgs(this, false));
        }

        // The element is shown (its page appears) or taken away (its page leaves the navigation).
        internal void SendLoaded()
        {
            if (isLoaded) return;
            isLoaded = true;
            Loaded?.Invoke(this, EventArgs.Empty);
        }

        internal void SendUnloaded()
        {
            if (!isLoaded) return;
            isLoaded = false;
            Unloaded?.Invoke(this, EventArgs.Empty);
        }

        internal override IEnumerable<BindableObject> InheritingBindables()
        {
            if (triggers != null)
                foreach (var t in triggers) yield return t;
        }
    }

    public class View : VisualElement, IGestureRecognizers
    {
        ParentedCollection<IGestureRecognizer> gestureRecognizers;

        public static readonly BindableProperty MarginProperty = BindableProperty.Create(nameof(Margin), typeof(Thickness), typeof(View), default(Thickness));
        public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);

        public Thickness Margin
        {
            get => (Thickness)GetValue(MarginProperty);
            set => SetValue(MarginProperty, value);
        }

        public LayoutOptions HorizontalOptions
        {
            get => (LayoutOptions)GetValue(HorizontalOptionsProperty);
            set => SetValue(HorizontalOptionsProperty, value);
        }

        public LayoutOptions VerticalOptions
        {
            get => (LayoutOptions)GetValue(VerticalOptionsProperty);
            set => SetValue(VerticalOptionsProperty, value);
        }

        public IList<IGestureRecognizer> GestureRecognizers => gestureRecognizers ??= new ParentedCollection<IGestureRecognizer>(this);

        internal override IEnumerable<BindableObject> InheritingBindables()
        {
            foreach (var b in base.InheritingBindables()) yield return b;
            if (gestureRecognizers != null)
                foreach (var g in gestureRecognizers.OfType<BindableObject>()) yield return g;
        }
    }

    public interface IGestureRecognizers
    {
        IList<IGestureRecognizer> GestureRecognizers { get; }
    }

    public class FocusEventArgs : EventArgs
    {
        public FocusEventArgs(VisualElement visualElement, bool isFocused)
        {
            VisualElement = visualElement;
            IsFocused = isFocused;
        }

        public VisualElement VisualElement { get; }
        public bool IsFocused { get; }
    }
}

namespace Microsoft.Maui
{
    // Stand-in for Microsoft.Maui.IView (Microsoft.Maui.Core): what a layout holds.
    public interface IView
    {
    }
}
