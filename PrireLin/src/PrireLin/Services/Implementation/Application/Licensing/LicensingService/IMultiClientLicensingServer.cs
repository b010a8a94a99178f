/*
 * Contract for a licensing server shared by several clients. Every method returns void and
 * identifies its caller by an ILicensingClient, a sequence domain string and an integer request
 * id. The requests cover acquiring and releasing an operation license, listing licenses, license
 * keys and the active license, setting the connected device serial, and resolving keys.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.AbstractService;
using PrireLin.Services.Application.Licensing.LicensingService;
using PrireLin.Services.Implementation.Application.Licensing.LicensingService;


namespace PrireLin.Services.Implementation.Application.Licensing.LicensingService {
	public interface IMultiClientLicensingServer {
		void GetOperationLicenseRequest(ILicensingClient client, string sequenceDomain, int requestId, string operation);
		void ReleaseOperationLicenseRequest(ILicensingClient client, string sequenceDomain, int requestId, string operation);
		void GetLicensesRequest(ILicensingClient client, string sequenceDomain, int requestId);
		void GetLicenseKeysRequest(ILicensingClient client, string sequenceDomain, int requestId);
		void GetActiveLicenseRequest(ILicensingClient client, string sequenceDomain, int requestId);

		void SetConnectedDeviceSerialRequest(ILicensingClient client, string sequenceDomain, int requestId, string deviceSerial);

		void GetDeviceReleaseKeyRequest(ILicensingClient client, string sequenceDomain, int requestId, IKeyDescriptor licenseActivationKey, string deviceActivationKey, string deviceSerial);

		void GetKeyDescriptorRequest(ILicensingClient client, string sequenceDomain, int requestId, string licenseActivationKey);
		/// <summary>
		/// Overload of the request above that also takes a device serial.
		/// </summary>
		void GetKeyDescriptorRequest(ILicensingClient client, string sequenceDomain, int requestId, string licenseActivationKey, string deviceSerial);
	}
}
