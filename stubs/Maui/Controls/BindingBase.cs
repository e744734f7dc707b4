// Stand-in for Microsoft.Maui.Controls.BindingBase, Binding, BindingMode, IValueConverter and
// IMultiValueConverter.
using System.Globalization;

namespace Microsoft.Maui.Controls
{
    public enum BindingMode
    {
        Default,
        TwoWay,
        OneWay,
        OneWayToSource,
        OneTime,
    }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public interface IMultiValueConverter
    {
        object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);
        object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture);
    }

    public abstract class BindingBase
    {
        /// <summary>
        /// These setters take a change at any time in this stub; MAUI throws
        /// InvalidOperationException when a binding already in use is changed.
        /// </summary>
        public BindingMode Mode { get; set; }
        public string StringFormat { get; set; }
        public object FallbackValue { get; set; }
        public object TargetNullValue { get; set; }

        internal abstract BindingExpressionBase CreateExpression(BindableObject target, BindableProperty property);

        // Converter, TargetNullValue, then StringFormat, as the bound value goes to its target.
        internal object FormatValue(object value)
        {
            if (value == null && TargetNullValue != null) value = TargetNullValue;
            if (StringFormat != null && value != null) value = string.Format(CultureInfo.CurrentCulture, StringFormat, value);
            return value;
        }
    }

    public sealed class Binding : BindingBase
    {
        public const string SelfPath = ".";

        public static readonly object DoNothing = new object();

        public Binding() { }

        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null,
            string stringFormat = null, object source = null)
        {
            // In this stub any path is accepted, including null or empty; MAUI throws
            // ArgumentNullException for null and ArgumentException for an empty or whitespace
            // path.
            Path = path;
            Mode = mode;
            Converter = converter;
            ConverterParameter = converterParameter;
            StringFormat = stringFormat;
            Source = source;
        }

        public string Path { get; set; } = SelfPath;
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object Source { get; set; }
        public string UpdateSourceEventName { get; set; }

        internal override BindingExpressionBase CreateExpression(BindableObject target, BindableProperty property)
            => new BindingExpression(this, target, property);
    }

    public enum RelativeBindingSourceMode
    {
        TemplatedParent,
        Self,
        FindAncestor,
        FindAncestorBindingContext,
    }

    public sealed class RelativeBindingSource
    {
        public RelativeBindingSource(RelativeBindingSourceMode mode, Type ancestorType = null, int ancestorLevel = 1)
        {
            Mode = mode;
            AncestorType = ancestorType;
            AncestorLevel = ancestorLevel;
        }

        public RelativeBindingSourceMode Mode { get; }
        public Type AncestorType { get; }
        public int AncestorLevel { get; }

        public static RelativeBindingSource Self { get; } = new RelativeBindingSource(RelativeBindingSourceMode.Self);
        public static RelativeBindingSource TemplatedParent { get; } = new RelativeBindingSource(RelativeBindingSourceMode.TemplatedParent);
    }

    [ContentProperty(nameof(Bindings))]
    public sealed class MultiBinding : BindingBase
    {
        public IList<BindingBase> Bindings { get; set; } = new List<BindingBase>();
        public IMultiValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }

        internal override BindingExpressionBase CreateExpression(BindableObject target, BindableProperty property)
            => new MultiBindingExpression(this, target, property);
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default,
            IValueConverter converter = null, string stringFormat = null)
            => self.SetBinding(targetProperty, new Binding(path, mode, converter, stringFormat: stringFormat));

        public static void SetAppTheme<T>(this BindableObject self, BindableProperty targetProperty, T light, T dark)
            => self.SetValue(targetProperty, Application.Current?.RequestedTheme == AppTheme.Dark ? dark : light);

        public static void SetAppThemeColor(this BindableObject self, BindableProperty targetProperty, Color light, Color dark)
            => self.SetAppTheme(targetProperty, light, dark);
    }
}
