// Stand-in for Microsoft.Maui.Controls.ImageSource and FileImageSource: an image is its file name.
using System.ComponentModel;
using System.Globalization;

namespace Microsoft.Maui.Controls
{
    [TypeConverter(typeof(ImageSourceConverter))]
    public abstract class ImageSource : Element
    {
        public virtual bool IsEmpty => false;

        public static ImageSource FromFile(string file) => new FileImageSource { File = file };

        public static implicit operator ImageSource(string source) => source == null ? null : FromFile(source);
    }

    public sealed class FileImageSource : ImageSource
    {
        public static readonly BindableProperty FileProperty = BindableProperty.Create(nameof(File), typeof(string), typeof(FileImageSource), null);

        public string File
        {
            get => (string)GetValue(FileProperty);
            set => SetValue(FileProperty, value);
        }

        public override bool IsEmpty => string.IsNullOrEmpty(File);

        public override string ToString() => File;
    }

    public sealed class ImageSourceConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        /// <summary>
        /// Every string becomes a file source here, as in the implicit operator above, while MAUI
        /// turns an absolute URI that isn't a file URI into a UriImageSource.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            => value is string s ? ImageSource.FromFile(s.Trim()) : base.ConvertFrom(context, culture, value);
    }
}
