// Stand-in for Syncfusion.Licensing: the call is accepted and grants nothing; no key is checked, kept or made.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey) { }
    }
}
