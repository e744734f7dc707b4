using System.Text.RegularExpressions;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Helpers
{
    /// <summary>
    /// Eingabefeld für MAC-Adressen: zeigt den Wert (Value) an und lässt nur Hex-Paare getrennt durch ":" zu
    /// </summary>
    public class EntryMACBehavior : Behavior<Entry>
    {
        private static readonly string TAG = "INTspector5MAUI.Helpers.EntryMACBehavior";

        private static readonly Regex Allowed = new Regex(@"^([0-9A-Fa-f]{0,2})(:[0-9A-Fa-f]{0,2}){0,5}$");

        private Entry _entry;

        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(EntryMACBehavior), "", propertyChanged: OnValueChanged);
        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        protected override void OnAttachedTo(Entry entry)
        {
            base.OnAttachedTo(entry);
            _entry = entry;
            entry.Text = Value;
            entry.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnTextChanged;
            _entry = null;
            base.OnDetachingFrom(entry);
        }

        private static void OnValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var behavior = (EntryMACBehavior)bindable;
                if (behavior._entry != null)
                {
                    behavior._entry.Text = newValue as string;
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".OnValueChanged", ex);
            }
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!Allowed.IsMatch(e.NewTextValue ?? ""))
                {
                    ((Entry)sender).Text = e.OldTextValue;
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".OnTextChanged", ex);
            }
        }
    }
}
