// Stand-in for Microsoft.Maui.Controls.Image: an image keeps its source's file name (drawing is the renderer's).
namespace Microsoft.Maui.Controls
{
    public class Image : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(Image), null);

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }
    }
}
