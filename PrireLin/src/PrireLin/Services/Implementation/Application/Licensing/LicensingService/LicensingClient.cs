/*
 * Receives the licensing replies, each tagged with the request id of the call it answers, and
 * hands the id, the error result and any reply data to CoRoutine.ContinueSequence, then calls
 * StimulusFinished. Every reply goes through Continue, so both steps happen for each reply, in
 * that order.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Implementation;
using PrireLin.Services.Application.Licensing.LicensingService;

namespace PrireLin.Services.Implementation.Application.Licensing.LicensingService
{
	/// <summary>
	/// Turns the licensing server's replies into sequence continuations (the result and the reply's
	/// data), then ends the stimulus each reply belongs to.
	/// </summary>
	public class LicensingClient : StimulusServiceBase, ILicensingClient
	{
		private void Continue(int requestId, CoDIAException result, params object[] data)
		{
			CoRoutine.ContinueSequence(requestId, result, data);
			StimulusFinished();
		}

		void ILicensingClient.GetOperationLicenseResponse(int requestId, CoDIAException result, LocalizedStringValue ErrorDescription)
		{
			// Only this reply writes a trace entry; the other replies go straight to Continue.
			LogTrace.Method.Enter(this, "GetOperationLicenseResponse", requestId, result);
			Continue(requestId, result, ErrorDescription);
		}

		void ILicensingClient.ReleaseOperationLicenseResponse(int requestId, CoDIAException result)
		{
			Continue(requestId, result);
		}

		void ILicensingClient.GetKeyDescriptorResponse(int requestId, CoDIAException result, IKeyDescriptor keyDescriptor)
		{
			Continue(requestId, result, keyDescriptor);
		}

		void ILicensingClient.GetLicensesResponse(int requestId, CoDIAException result, ILicenseDescriptor[] activeLicense)
		{
			// The array is wrapped in its own object array. Passed bare, array covariance would
			// make it the params array itself, so three licenses would arrive as three data items
			// instead of one array.
			Continue(requestId, result, new object[] { activeLicense });
		}

		void ILicensingClient.GetLicenseKeysResponse(int requestId, CoDIAException result, IKeyDescriptor[] licenseActivationKeys)
		{
			Continue(requestId, result, new object[] { licenseActivationKeys });
		}

		void ILicensingClient.GetActiveLicenseResponse(int requestId, CoDIAException result, ILicenseDescriptor activeLicense)
		{
			Continue(requestId, result, activeLicense);
		}

		void ILicensingClient.SetConnectedDeviceSerialResponse(int requestId, CoDIAException result)
		{
			Continue(requestId, result);
		}

		void ILicensingClient.GetDeviceReleaseKeyResponse(int requestId, CoDIAException result, string deviceReleaseKey)
		{
			// A string is not an object array, so even a null key arrives as exactly one data
			// item, holding null.
			Continue(requestId, result, deviceReleaseKey);
		}
	}
}
