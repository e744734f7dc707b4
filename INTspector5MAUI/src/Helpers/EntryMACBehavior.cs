using System.Text.RegularExpressions;

namespace INTspector5MAUI.Helpers
{
    /// <summary>
    /// Eingabefeld für MAC-Adressen: zeigt den Wert (Value) an und lässt nur Hex-Paare getrennt durch ":" zu
    /// </summary>
    public class EntryMACBehavior : EntryIPBehavior
    {
        /// <summary>
        /// Partial input is allowed: up to six groups of up to two hex digits, e.g. "0A:1" while
        /// typing.
        /// </summary>
        private static readonly Regex Allowed = new Regex(@"^([0-9A-Fa-f]{0,2})(:[0-9A-Fa-f]{0,2}){0,5}$");

        /// <summary>
        /// There is no range check, since two hex digits never exceed FF.
        /// </summary>
        protected override bool IsValid(string text)
        {
            return Allowed.IsMatch(text);
        }
    }
}
