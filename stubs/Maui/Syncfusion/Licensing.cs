// Stand-in for Syncfusion.Licensing.SyncfusionLicenseProvider: no key is accepted, the charts stay unlicensed.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey) { }

        internal static bool IsLicensed => false;
    }
}
