// Stand-in for Microsoft.Maui.Devices.DeviceInfo, DevicePlatform and DeviceIdiom (MAUI Essentials):
// the host is a desktop, the program's WinUI target.
namespace Microsoft.Maui.Devices
{
    public static class DeviceInfo
    {
        /// <summary>
        /// Platform and idiom are fixed to WinUI and Desktop in this stub; MAUI reports the device
        /// the app runs on.
        /// </summary>
        public static DevicePlatform Platform => DevicePlatform.WinUI;
        public static DeviceIdiom Idiom => DeviceIdiom.Desktop;
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string name;

        DevicePlatform(string name) => this.name = name;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");
        public static DevicePlatform MacCatalyst { get; } = new DevicePlatform("MacCatalyst");
        public static DevicePlatform macOS { get; } = new DevicePlatform("macOS");
        public static DevicePlatform tvOS { get; } = new DevicePlatform("tvOS");
        public static DevicePlatform Tizen { get; } = new DevicePlatform("Tizen");
        public static DevicePlatform WinUI { get; } = new DevicePlatform("WinUI");
        public static DevicePlatform watchOS { get; } = new DevicePlatform("watchOS");
        public static DevicePlatform Unknown { get; } = new DevicePlatform("Unknown");

        /// <summary>
        /// Create takes any name in this stub, null or empty included; MAUI's DevicePlatform throws
        /// for a null or empty name.
        /// </summary>
        public static DevicePlatform Create(string devicePlatform) => new DevicePlatform(devicePlatform);

        public bool Equals(DevicePlatform other) => string.Equals(name, other.name, StringComparison.Ordinal);
        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);
        public override int GetHashCode() => name == null ? 0 : name.GetHashCode();
        public override string ToString() => name ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public readonly struct DeviceIdiom : IEquatable<DeviceIdiom>
    {
        readonly string name;

        DeviceIdiom(string name) => this.name = name;

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");
        public static DeviceIdiom Tablet { get; } = new DeviceIdiom("Tablet");
        public static DeviceIdiom Desktop { get; } = new DeviceIdiom("Desktop");
        public static DeviceIdiom TV { get; } = new DeviceIdiom("TV");
        public static DeviceIdiom Watch { get; } = new DeviceIdiom("Watch");
        public static DeviceIdiom Unknown { get; } = new DeviceIdiom("Unknown");

        /// <summary>
        /// Any name is accepted here, null or empty included; MAUI's DeviceIdiom throws for those.
        /// </summary>
        public static DeviceIdiom Create(string deviceIdiom) => new DeviceIdiom(deviceIdiom);

        public bool Equals(DeviceIdiom other) => string.Equals(name, other.name, StringComparison.Ordinal);
        public override bool Equals(object obj) => obj is DeviceIdiom other && Equals(other);
        public override int GetHashCode() => name == null ? 0 : name.GetHashCode();
        public override string ToString() => name ?? string.Empty;

        public static bool operator ==(DeviceIdiom left, DeviceIdiom right) => left.Equals(right);
        public static bool operator !=(DeviceIdiom left, DeviceIdiom right) => !left.Equals(right);
    }
}
