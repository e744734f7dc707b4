// Stand-in for MAUI: the namespaces that the MAUI SDK's global usings name.
namespace Microsoft.Maui.ApplicationModel { public static partial class MainThread { } }
namespace Microsoft.Maui.ApplicationModel.DataTransfer { public static partial class Clipboard { } }
namespace Microsoft.Maui.Controls.Hosting { public static partial class AppHostBuilderExtensions { } }
namespace Microsoft.Maui.Devices { public static partial class DeviceInfo { } }
namespace Microsoft.Maui.Dispatching { public partial interface IDispatcher { } }
namespace Microsoft.Maui.Hosting { public partial class MauiApp { } }
namespace Microsoft.Maui.Media { public static partial class MediaPicker { } }
namespace Microsoft.Maui.Networking { public static partial class Connectivity { } }
namespace Microsoft.Maui.Storage { public static partial class FileSystem { } }
