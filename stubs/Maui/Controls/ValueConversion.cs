// Stand-in for the value conversions that Microsoft.Maui.Controls applies when a value or a bound value
// is set on a bindable property of another type.
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Microsoft.Maui.Controls
{
    internal static class ValueConversion
    {
        public static bool TryConvert(object value, Type type, out object result)
        {
            result = value;
            if (type == null || type == typeof(object)) return true;
            if (value == null)
            {
                result = type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
                return true;
            }
            if (type.IsInstanceOfType(value)) return true;

            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value)) return true;
            try
            {
                if (target == typeof(string))
                {
                    result = value is IFormattable f ? f.ToString(null, CultureInfo.CurrentCulture) : value.ToString();
                    return true;
                }
                if (target.IsEnum)
                {
                    if (value is string s) { result = Enum.Parse(target, s, true); return true; }
                    if (value is IConvertible) { result = Enum.ToObject(target, Convert.ChangeType(value, Enum.GetUnderlyingType(target), CultureInfo.InvariantCulture)); return true; }
                }
                var op = FindImplicit(value.GetType(), target);
                if (op != null) { result = op.Invoke(null, new[] { value }); return true; }
                if (value is string text)
                {
                    var parse = target.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(string), typeof(IFormatProvider) }, null);
                    if (parse != null) { result = parse.Invoke(null, new object[] { text, CultureInfo.CurrentCulture }); return true; }
                }
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                {
                    result = Convert.ChangeType(value, target, value is string ? CultureInfo.CurrentCulture : CultureInfo.InvariantCulture);
                    return true;
                }
                var converter = TypeDescriptor.GetConverter(target);
                if (converter.CanConvertFrom(value.GetType()))
                {
                    result = converter.ConvertFrom(null, CultureInfo.InvariantCulture, value);
                    return true;
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException || ex is TargetInvocationException || ex is NotSupportedException)
            {
            }
            result = null;
            return false;
        }

        static MethodInfo FindImplicit(Type from, Type to)
        {
            foreach (var t in new[] { to, from })
                foreach (var m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                    if ((m.Name == "op_Implicit") && m.ReturnType == to)
                    {
                        var ps = m.GetParameters();
                        if (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(from)) return m;
                    }
            return null;
        }
    }
}
