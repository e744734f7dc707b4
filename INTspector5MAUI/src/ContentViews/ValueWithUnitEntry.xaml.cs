/*
 * A numeric input control that shows a decimal value formatted with German separators beside a
 * unit, and turns typed text into a checked, clamped and rounded Value. Typed text stays in the
 * inner NumericEntry until Commit parses it, and invalid input is replaced by _lastValidText, the
 * last good string. Value changes from bindings pass through OnValueChanged, which rewrites Text
 * and the entry. Text changes made while the entry is not focused refresh that fallback.
 * DecimalPlaces, Min and Max are read at each format, clamp and round, so changing them affects
 * only later updates.
 */
using System;
using System.Linq;
using Microsoft.Maui.Controls;
using System.Globalization;

namespace INTspector5MAUI.ContentViews;

    public partial class ValueWithUnitEntry : ContentView
    {
        /// <summary>
        /// Restored into the entry when parsing fails, and updated by commits, by Value changes and
        /// by Text changes made while the entry is not focused.
        /// </summary>
        private string _lastValidText = "0";

        /// <summary>
        /// Raised only at the end of a successful Commit, after ValueCommitted, so rejected input
        /// never raises it.
        /// </summary>
        public event EventHandler? Unfocused;

        public ValueWithUnitEntry()
        {
            InitializeComponent();
            // Value is still the default zero here, so with DecimalPlaces 0 this yields "0".
            _lastValidText = FormatValue(Value);
            Text = _lastValidText;
        }
        public static readonly BindableProperty UnitProperty = BindableProperty.Create(nameof(Unit), typeof(string), typeof(ValueWithUnitEntry), "", BindingMode.OneWay);
        public string Unit
        {
            get => (string)GetValue(UnitProperty);
            set => SetValue(UnitProperty, value);
        }

        public static readonly BindableProperty DecimalPlacesProperty = BindableProperty.Create(nameof(DecimalPlaces), typeof(int), typeof(ValueWithUnitEntry), 0, BindingMode.OneWay);
        public int DecimalPlaces
        {
            get => (int)GetValue(DecimalPlacesProperty);
            // Negative counts given to this setter become 0.
            set => SetValue(DecimalPlacesProperty, Math.Max(0, value));
        }

        public static readonly BindableProperty MinProperty = BindableProperty.Create(nameof(Min), typeof(decimal?), typeof(ValueWithUnitEntry), null, BindingMode.OneWay);
        public decimal? Min
        {
            get => (decimal?)GetValue(MinProperty);
            set => SetValue(MinProperty, value);
        }

        public static readonly BindableProperty MaxProperty = BindableProperty.Create(nameof(Max), typeof(decimal?), typeof(ValueWithUnitEntry), null, BindingMode.OneWay);
        public decimal? Max
        {
            get => (decimal?)GetValue(MaxProperty);
            set => SetValue(MaxProperty, value);
        }

        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(decimal), typeof(ValueWithUnitEntry), decimal.Zero, BindingMode.TwoWay, propertyChanged: OnValueChanged);
        public decimal Value
        {
            get => (decimal)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        // Formatted value text, bound to the inner Entry
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ValueWithUnitEntry), "0", BindingMode.TwoWay, propertyChanged: OnTextChanged);
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        // A value shown through the binding (not typed) is the one to fall back to
        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var ctrl = (ValueWithUnitEntry)bindable;
            // Skipping while the entry is focused keeps half-typed text out of the fallback, and
            // blank text is ignored too.
            if (ctrl.NumericEntry?.IsFocused != true && !string.IsNullOrWhiteSpace(newValue as string))
                ctrl._lastValidText = (string)newValue;
        }

        private static void OnValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var ctrl = (ValueWithUnitEntry)bindable;
            // Only the shown text is clamped here, and Value keeps the number it was given: with
            // Max 10 and DecimalPlaces 0, a Value of 12 is shown as "10".
            var v = ctrl.Clamp((decimal)newValue);
            ctrl._lastValidText = ctrl.FormatValue(v);
            ctrl.Text = ctrl._lastValidText;

            // Keep the inner Entry synced
            if (ctrl.NumericEntry.Text != ctrl._lastValidText)
                ctrl.NumericEntry.Text = ctrl._lastValidText;
        }

        private void OnCommit(object? sender, EventArgs e) => Commit();

        public event EventHandler<decimal>? ValueCommitted;

        private void Commit()
        {
            // A null entry text becomes empty, which TryParseDecimal rejects.
            var raw = (NumericEntry.Text ?? "").Trim();

            if (!TryParseDecimal(raw, out var parsed))
            {
                // Rejected input is dropped, and the last good text goes back into both the entry
                // and Text.
                NumericEntry.Text = _lastValidText;
                Text = _lastValidText;
                return;
            }

            // Clamping runs before rounding: with DecimalPlaces 1 and Max 10, "12,34" becomes 10
            // and shows "10,0", while "2,45" becomes 2.5 and shows "2,5".
            parsed = Clamp(parsed);
            parsed = decimal.Round(parsed, DecimalPlaces, MidpointRounding.AwayFromZero);

            // OnValueChanged runs only when the value differs, so the lines below still update the
            // text when Value is unchanged.
            Value = parsed;

            var formatted = FormatValue(parsed);
            _lastValidText = formatted;
            Text = formatted;
            NumericEntry.Text = formatted;

            // ValueCommitted carries the clamped, rounded number.
            ValueCommitted?.Invoke(this, parsed);
            Unfocused?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Either bound may be null, which leaves that side open. If Min is greater than Max, Max
        /// wins because it is checked last.
        /// </summary>
        private decimal Clamp(decimal v)
        {
            if (Min.HasValue && v < Min.Value) v = Min.Value;
            if (Max.HasValue && v > Max.Value) v = Max.Value;
            return v;
        }

        private string FormatValue(decimal v)
            => v.ToString($"F{DecimalPlaces}", CultureInfo.GetCultureInfo("de-DE"));

        private static bool TryParseDecimal(string input, out decimal value)
        {
            value = 0;
            if (string.IsNullOrWhiteSpace(input)) return false;

            // Allow at most one separator in total
            var commaCount = input.Count(c => c == ',');
            var dotCount = input.Count(c => c == '.');
            // A string such as "1.234,5" is rejected instead of being read as a grouped number.
            if (commaCount + dotCount > 1) return false;

            var de = CultureInfo.GetCultureInfo("de-DE");
            // With grouping turned off, a comma is the decimal point here, so "1,5" gives 1.5,
            // while a dot makes this parse fail and falls through to the invariant parse below.
            if (decimal.TryParse(input, NumberStyles.Number & ~NumberStyles.AllowThousands, de, out value))
                return true;

            // Fallback for invariant-culture input
            return decimal.TryParse(input, NumberStyles.Number, CultureInfo.InvariantCulture, out value);
        }

    // Readable display string
    public string DisplayText => $"{FormatValue(Value)} {Unit}".Trim();
}
