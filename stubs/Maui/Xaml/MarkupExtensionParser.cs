// Stand-in for the markup-extension syntax of the MAUI XAML parser: "{Prefix:Name positional, Key=Value, Key={Nested ...}}".
using System.Text;

namespace Microsoft.Maui.Controls.Xaml
{
    // One parsed markup extension; argument values are strings or nested MarkupNodes.
    internal sealed class MarkupNode
    {
        public string Prefix;
        public string Name;
        public readonly List<object> Positional = new();
        public readonly List<KeyValuePair<string, object>> Named = new();

        public string QualifiedName => Prefix == null ? Name : Prefix + ":" + Name;

        public object Get(string key)
        {
            foreach (var pair in Named)
                if (string.Equals(pair.Key, key, StringComparison.OrdinalIgnoreCase)) return pair.Value;
            return null;
        }

        public bool Has(string key) => Named.Any(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase));
    }

    internal static class MarkupExtensionParser
    {
        // Whether an attribute value is a markup extension ("{}" escapes a literal that starts with "{").
        public static bool IsMarkupExtension(string value)
            => value != null && value.Length > 1 && value[0] == '{' && value[1] != '}' && value.TrimEnd().EndsWith("}", StringComparison.Ordinal);

        public static string Unescape(string value)
            => value != null && value.StartsWith("{}", StringComparison.Ordinal) ? value.Substring(2) : value;

        public static MarkupNode Parse(string text)
        {
            int i = 0;
            var node = ParseNode(text, ref i);
            SkipSpace(text, ref i);
            if (i != text.Length)
                throw new FormatException($"Unexpected text after the markup extension: \"{text.Substring(i)}\"");
            return node;
        }

        static MarkupNode ParseNode(string s, ref int i)
        {
            SkipSpace(s, ref i);
            if (i >= s.Length || s[i] != '{') throw new FormatException($"Markup extension expected in \"{s}\"");
            i++;
            SkipSpace(s, ref i);
            int start = i;
            while (i < s.Length && !char.IsWhiteSpace(s[i]) && s[i] != '}' && s[i] != ',') i++;
            string name = s.Substring(start, i - start);
            if (name.Length == 0) throw new FormatException($"Markup extension without a name in \"{s}\"");
            var node = new MarkupNode();
            int colon = name.IndexOf(':');
            if (colon >= 0) { node.Prefix = name.Substring(0, colon); node.Name = name.Substring(colon + 1); }
            else node.Name = name;

            while (true)
            {
                SkipSpace(s, ref i);
                if (i >= s.Length) throw new FormatException($"Markup extension not closed in \"{s}\"");
                if (s[i] == '}') { i++; return node; }
                if (s[i] == ',') { i++; continue; }
                if (s[i] == '{')
                {
                    node.Positional.Add(ParseNode(s, ref i));
                    continue;
                }
                string token = ReadValue(s, ref i, stopAtEquals: true, out bool quoted);
                SkipSpace(s, ref i);
                if (!quoted && i < s.Length && s[i] == '=')
                {
                    i++;
                    SkipSpace(s, ref i);
                    object value;
                    if (i < s.Length && s[i] == '{') value = ParseNode(s, ref i);
                    else value = ReadValue(s, ref i, stopAtEquals: false, out _);
                    node.Named.Add(new KeyValuePair<string, object>(token.Trim(), value));
                }
                else
                    node.Positional.Add(quoted ? token : token.Trim());
            }
        }

        // A plain or quoted value, up to the next ',' or '}' (and '=' for a key); nested braces are kept.
        static string ReadValue(string s, ref int i, bool stopAtEquals, out bool quoted)
        {
            quoted = false;
            if (i < s.Length && (s[i] == '\'' || s[i] == '"'))
            {
                char q = s[i++];
                var sb = new StringBuilder();
                while (i < s.Length && s[i] != q)
                {
                    if (s[i] == '\\' && i + 1 < s.Length) i++;
                    sb.Append(s[i++]);
                }
                if (i >= s.Length) throw new FormatException($"Quote not closed in \"{s}\"");
                i++;
                quoted = true;
                return sb.ToString();
            }
            var text = new StringBuilder();
            int depth = 0;
            while (i < s.Length)
            {
                char c = s[i];
                if (depth == 0 && (c == ',' || c == '}' || (stopAtEquals && c == '='))) break;
                if (c == '{') depth++;
                else if (c == '}') depth--;
                if (c == '\\' && i + 1 < s.Length) { i++; c = s[i]; }
                text.Append(c);
                i++;
            }
            return text.ToString().Trim();
        }

        static void SkipSpace(string s, ref int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
        }
    }
}
