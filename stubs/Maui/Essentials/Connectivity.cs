// Stand-in for Microsoft.Maui.Networking.Connectivity (MAUI Essentials): the host is on the Internet.
namespace Microsoft.Maui.Networking
{
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4,
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }
}
