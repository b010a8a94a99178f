/*
 * Declares what a license dictionary offers: recording the connected device serial, sorting hosts
 * into qualified, restricted or unqualified, looking up key descriptors and device release keys,
 * and listing licenses, keys and the active license.
 */
using PrireLin.Services.Application.Licensing.LicensingService;

namespace PrireLin.Components.LicensingServer.LicenseManagerData
{
    public interface ILicenseDictionary
    {
        void SetConnectedDeviceSerial(string deviceSerial);
        bool IsHostQualified(string host);
        bool IsHostRestricted(string host);
        bool IsHostUnqualified(string host);
        string GetDeviceReleaseKey(IKeyDescriptor licenseActivationKey, string deviceActivationKey, string deviceSerial);
        IKeyDescriptor GetKeyDescriptor(string key);
        IKeyDescriptor GetKeyDescriptor(string key, string deviceSerial);
        ILicenseDescriptor GetActiveLicense();
        ILicenseDescriptor[] GetLicenses();
        IKeyDescriptor[] GetLicenseKeys();
        bool IsActiveLicenseAvailable { get; }
    }
}
