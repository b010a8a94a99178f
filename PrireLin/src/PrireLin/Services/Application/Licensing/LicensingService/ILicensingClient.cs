using BrinoLin.Services.AbstractService;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.BasicDataTypes;


namespace PrireLin.Services.Application.Licensing.LicensingService
{
    /// <summary>
    /// Specification of licensing client API.
    /// </summary>
  public interface ILicensingClient : IAbstractClient
  {
    /// <summary>
    /// This operation returns the result of GetOperationLicenseRequest request.
    /// </summary>
    /// <param name="requestId">
    /// The request ID is used to relate a response with its corresponding
    /// request.
    /// </param>
    /// <param name="result">
    /// Describes if the operation was successfull or if an error does occur.
    /// </param>
    /// <param name="ErrorDescription">
    /// Contains information about last error.
    /// </param>
    void GetOperationLicenseResponse(int requestId, CoDIAException result, LocalizedStringValue ErrorDescription);

    /// <summary>
    /// This operation returns the result of ReleaseOperationLicenseRequest request.
    /// </summary>
    /// <param name="requestId">
    /// The request ID is used to relate a response with its corresponding
    /// request.
    /// </param>
    /// <param name="result">
    /// Describes if the operation was successfull or was an error occured.
    /// </param>
    void ReleaseOperationLicenseResponse(int requestId, CoDIAException result);

    /// <summary>
    /// This operation returns the key descriptors belonging to this license activation key
    /// as result from GetKeyDescriptorRequest. The descriptors will not verify the keys
    /// ability to activate its respective license.
    /// </summary>
    /// <param name="requestId">The request ID is used to relate a response with its corresponding request.</param>
    /// <param name="result">Describes if the operation was successful or if an error occured.</param>
    /// <param name="keyDescriptor">A descriptor containing the relevant information the license activation key.</param>
    void GetKeyDescriptorResponse(int requestId, CoDIAException result, IKeyDescriptor keyDescriptor);
    
    /// <summary>
    /// This operation returns the license descriptors as result from GetLicensesRequest.
    /// </summary>
    /// <param name="requestId">The request ID is used to relate a response with its corresponding request.</param>
    /// <param name="result">Describes if the operation was successful or if an error occured.</param>
    /// <param name="activeLicense">An array of descriptors of all currently valid license nd the keys which activated it containing the relevant information associated with the license.</param>
    void GetLicensesResponse(int requestId, CoDIAException result, ILicenseDescriptor[] activeLicense);

    /// <summary>
    /// This operation returns the currently activated licenses and the keys which activated them as result from GetLicenseKeysRequest.
    /// </summary>
    /// <param name="requestId">The request ID is used to relate a response with its corresponding request.</param>
    /// <param name="result">Describes if the operation was successful or if an error occured.</param>
    /// <param name="licenseActivationKeys">An array a descriptors of license activation keys within the set of valid keys.</param>
    void GetLicenseKeysResponse(int requestId, CoDIAException result, IKeyDescriptor[] licenseActivationKeys);

    /// <summary>
    /// This operation returns the currently active licenses and the keys which activated them as result from GetActiveLicenseRequest.
    /// </summary>
    /// <param name="requestId">The request ID is used to relate a response with its corresponding request.</param>
    /// <param name="result">Describes if the operation was successful or if an error occured.</param>
    /// <param name="activeLicense">An array of descriptors of all currently valid license and the keys which activated it containing the relevant information associated with the license.</param>
    void GetActiveLicenseResponse(int requestId, CoDIAException result, ILicenseDescriptor activeLicense);

    /// <summary>
    /// This operation responds with the result of the SetConnectedDeviceSerialRequest opreation.
    /// </summary>
    /// <param name="requestId">The request ID is used to relate a response with its corresponding request.</param>
    /// <param name="result">Describes if the operation was successful or if an error occured.</param>
    void SetConnectedDeviceSerialResponse(int requestId, CoDIAException result);

    /// <summary>
    /// This operation responds with the device activation key as result of a GetDeviceReleaseKeyRequest request.
    /// </summary>
    void GetDeviceReleaseKeyResponse(int requestId, CoDIAException result, string deviceReleaseKey);

  }
}
