/*
 * Draws a round indicator lamp with eight short rays around it as a MAUI GraphicsView. The view
 * owns a nested IDrawable that holds a reference back to the view and reads IsOn and OnColor each
 * time Draw runs, so it keeps no copy of that state. Each bindable property's change callback
 * routes to one method that calls Invalidate, which makes the framework repaint. All sizes are
 * fractions of the drawing rectangle, so the lamp scales with the control.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace INTspector5MAUI.Pages;

public class LedView : GraphicsView
{
    private readonly LedDrawable _drawable;

    public LedView()
    {
        // Default 40×40 request; with a 40×40 rectangle Draw gives a ball radius of 7.2.
        HeightRequest = 40;
        WidthRequest = 40;
        // The drawable needs the view reference so Draw can read the current property values on
        // every repaint.
        _drawable = new LedDrawable(this);
        Drawable = _drawable;
    }

    // ------------------------------------------------------------
    // Bindable properties
    // ------------------------------------------------------------
    public static readonly BindableProperty IsOnProperty =
        BindableProperty.Create(nameof(IsOn),
                                typeof(bool),
                                typeof(LedView),
                                default(bool),
                                BindingMode.TwoWay,
                                propertyChanged: (b, o, n) => ((LedView)b).OnAnyPropertyChanged());

    public bool IsOn
    {
        get => (bool)GetValue(IsOnProperty);
        set => SetValue(IsOnProperty, value);
    }

    public static readonly BindableProperty OnColorProperty =
        BindableProperty.Create(nameof(OnColor),
                                typeof(Color),
                                typeof(LedView),
                                Colors.Red,
                                BindingMode.TwoWay,
                                propertyChanged: (b, o, n) => ((LedView)b).OnAnyPropertyChanged());

    public Color OnColor
    {
        get => (Color)GetValue(OnColorProperty);
        set => SetValue(OnColorProperty, value);
    }

    public static readonly BindableProperty BlinkPhaseProperty =
        BindableProperty.Create(nameof(BlinkPhase),
                                typeof(bool),
                                typeof(LedView),
                                true,
                                BindingMode.TwoWay,
                                propertyChanged: (b, o, n) => ((LedView)b).OnAnyPropertyChanged());

    public bool BlinkPhase
    {
        get => (bool)GetValue(BlinkPhaseProperty);
        set => SetValue(BlinkPhaseProperty, value);
    }

    /// <summary>
    /// Every bindable property's change callback lands here, so a change to any one of them
    /// repaints the whole lamp.
    /// </summary>
    private void OnAnyPropertyChanged()
    {
        Invalidate();   // causes Draw() to be called again
    }

    // ------------------------------------------------------------
    // Drawable implementation
    // ------------------------------------------------------------
    private sealed class LedDrawable : IDrawable
    {
        private readonly LedView _view;

        public LedDrawable(LedView view)
        {
            _view = view;
        }

        public void Draw(ICanvas canvas, RectF dirtyRect)
        {
            canvas.Antialias = true;

            float cx = dirtyRect.Center.X;
            float cy = dirtyRect.Center.Y;
            // The radius is 18% of the shorter side: 40×40 gives 7.2, and 40×100 also gives 7.2.
            float r = MathF.Min(dirtyRect.Width, dirtyRect.Height) * 0.18f;

            bool isOn   = _view.IsOn;
            // The chosen color only shows while IsOn is true; off always uses gray.
            Color col   = _view.OnColor;

            // Alpha for “off” state
            float alpha = isOn ? 1.0f : 0.18f;          // low alpha → dimmer

            Color core = isOn ? col : Colors.Gray;

            // --------------------------------------------------------
            // Core ball
            // --------------------------------------------------------
            canvas.FillColor = core.WithAlpha(0.95f * alpha);
            canvas.FillCircle(cx, cy, r);

            // --------------------------------------------------------
            // Small hair‑lines around the ball (star‑burst look)
            // --------------------------------------------------------
            int rays = 8;
            // Rays run from 1.55r to 2.15r, leaving a gap after the ball; with r = 7.2 they span
            // 11.16 to 15.48 from the center.
            float rayLen = r * 1.55f;
            float rayWidth = r * 2.15f;

            canvas.StrokeColor = core.WithAlpha(0.95f * alpha);
            canvas.StrokeSize  = 2;

            for (int i = 0; i < rays; i++)
            {
                // The angle steps by 45° for eight rays; since screen y grows downward, i = 2
                // points straight down.
                float a = 2 * MathF.PI / rays * i;
                float x1 = cx + MathF.Cos(a) * rayLen;
                float y1 = cy + MathF.Sin(a) * rayLen;
                float x2 = cx + MathF.Cos(a) * rayWidth;
                float y2 = cy + MathF.Sin(a) * rayWidth;
                canvas.DrawLine(x1, y1, x2, y2);
            }
        }
    }
}
