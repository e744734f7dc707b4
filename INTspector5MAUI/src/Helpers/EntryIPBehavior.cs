/*
 * Binds an Entry to the bindable Value and vetoes keystrokes that cannot lead to a dotted a.b.c.d
 * address. Value changes are written into the attached Entry. Each TextChanged is checked by the
 * virtual IsValid, and a rejected edit is undone by restoring the previous text, so subclasses
 * change the rule only by overriding IsValid.
 */
using System.Text.RegularExpressions;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Helpers
{
    /// <summary>
    /// Eingabefeld für IP-Adressen: zeigt den Wert (Value) an und lässt nur Eingaben der Form a.b.c.d (0..255) zu
    /// </summary>
    public class EntryIPBehavior : Behavior<Entry>
    {
        private static readonly string TAG = "INTspector5MAUI.Helpers.EntryIPBehavior";

        /// <summary>
        /// Accepts unfinished input so typing stays possible: "", "192." and "10.0.0." match, while
        /// a fourth dot or a fourth digit in a group does not.
        /// </summary>
        private static readonly Regex Allowed = new Regex(@"^(\d{0,3})(\.\d{0,3}){0,3}$");

        private Entry _entry;

        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(EntryIPBehavior), "", propertyChanged: OnValueChanged);
        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        protected override void OnAttachedTo(Entry entry)
        {
            base.OnAttachedTo(entry);
            _entry = entry;
            // The initial Value is copied in before TextChanged is subscribed, so IsValid does not
            // check it.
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
                var behavior = (EntryIPBehavior)bindable;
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
                // Null new text is checked as empty. Writing OldTextValue back raises TextChanged
                // once more, this time with the previous text.
                if (!IsValid(e.NewTextValue ?? ""))
                {
                    ((Entry)sender).Text = e.OldTextValue;
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".OnTextChanged", ex);
            }
        }

        /// <summary>
        /// Zulässige Eingabe: a.b.c.d mit Teilen von 0..255
        /// </summary>
        protected virtual bool IsValid(string text)
        {
            return Allowed.IsMatch(text) && text.Split('.').All(part => part.Length == 0 || int.Parse(part) <= 255);
        }
    }
}
