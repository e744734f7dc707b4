// Stand-in for Microsoft.Maui.Devices.DeviceDisplay and DisplayInfo (MAUI Essentials): the host's desktop display.
namespace Microsoft.Maui.Devices
{
    public static class DeviceDisplay
    {
        /// <summary>
        /// The display is fixed at 1920 by 1080, density 1, landscape; MAUI reports the real main
        /// display.
        /// </summary>
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1920, 1080, 1, DisplayOrientation.Landscape, DisplayRotation.Rotation0);
    }

    public enum DisplayOrientation
    {
        Unknown,
        Portrait,
        Landscape,
    }

    public enum DisplayRotation
    {
        Unknown,
        Rotation0,
        Rotation90,
        Rotation180,
        Rotation270,
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density, DisplayOrientation orientation, DisplayRotation rotation)
        {
            Width = width;
            Height = height;
            Density = density;
            Orientation = orientation;
            Rotation = rotation;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
        public DisplayOrientation Orientation { get; }
        public DisplayRotation Rotation { get; }
    }
}
