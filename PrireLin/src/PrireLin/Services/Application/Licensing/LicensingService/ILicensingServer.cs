using BrinoLin.Services.AbstractService;

namespace PrireLin.Services.Application.Licensing.LicensingService
{
	/// <summary>
  /// Specification of licencing server API.
	/// </summary>
  public interface ILicensingServer : IAbstractServer
  {
    /// <summary>
    /// Check is the license for a specific operation is available and acquire it if so.
    /// </summary>
    /// <param name="requestId">The request ID is used to relate a response with its corresponding request.</param>
    /// <param name="operation">Licensed functionality to be checked and acquired.</param>
    void GetOperationLicenseRequest(int requestId, string operation);

    /// <summary>
    /// Release the license for a specific operation acquired with GetOperationLicenseRequest.
    /// </summary>
    /// <param name="requestId">The request ID is used to relate a response with its corresponding request.</param>
    /// <param name="operation">Licensed functionality to be released.</param>
    void ReleaseOperationLicenseRequest(int requestId, string operation);

    /// <summary>
    /// This operation returns the key descriptors as result from GetKeyDescriptorRequest.
    /// The descriptors will not verify the key's ability to activate its
    /// respective license.
    /// </summary>
    /// <param name="requestId">The request ID is used to relate a response with its corresponding request.</param>
    /// <param name="licenseActivationKey">A license activation key to generate descriptor for.</param>
    void GetKeyDescriptorRequest(int requestId, string licenseActivationKey);
    
    /// <summary>
    /// This operation returns the key descriptor as result from GetKeyDescriptorRequest.
    /// </summary>
    /// <param name="requestId">The request ID is used to relate a response with its corresponding request.</param>
    /// <param name="licenseActivationKey">A license activation key to generate descriptor for.</param>
    /// <param name="deviceSerial">A device serial number to verify the key matches the device.</param>
    void GetKeyDescriptorRequest(int requestId, string licenseActivationKey, string deviceSerial);
    
    /// <summary>
    /// This operation returns the license descriptors as result from GetLicensesRequest.
    /// </summary>
    /// <param name="requestId">The request ID is used to relate a response with its corresponding request.</param>
    void GetLicensesRequest(int requestId);

    /// <summary>
    /// This operation returns the all license activation keys as result from GetLicenseKeysRequest.
    /// </summary>
    /// <param name="requestId">The request ID is used to relate a response with its corresponding request.</param>
    void GetLicenseKeysRequest(int requestId);

    /// <summary>
    /// This operation returns the currently activated licensed activation keys set as result from GetActiveLicenseKeysRequest.
    /// </summary>
    /// <param name="requestId">The request ID is used to relate a response with its corresponding request.</param>
    void GetActiveLicenseRequest(int requestId);

    /// <summary>
    /// Sets the device and port to be considered when licensing operations.
    /// </summary>
    /// <param name="requestId">The request ID is used to relate a response with its corresponding request.</param>
    /// <param name="deviceSerial">Device serial of the connected device, empty string to disassociate device.</param>
    void SetConnectedDeviceSerialRequest(int requestId, string deviceSerial);

    /// <summary>
    /// This operation returns the device activation key as result from GetDeviceReleaseKeyRequest.
    /// </summary>
    /// <param name="requestId">The request ID is used to relate a response with its corresponding request.</param>
    /// <param name="licenseActivationKey">A license descriptor identifying the key to be used to generate feedback.</param>
    /// <param name="deviceActivationKey">Device activation key to be found in the device upon license activation.</param>
    /// <param name="deviceSerial">Serial number of the device.</param>
    void GetDeviceReleaseKeyRequest(int requestId, IKeyDescriptor licenseActivationKey, string deviceActivationKey, string deviceSerial);

  }

}
