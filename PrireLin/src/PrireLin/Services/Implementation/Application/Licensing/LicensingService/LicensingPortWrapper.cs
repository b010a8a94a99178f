using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Implementation;
using PrireLin.Services.Application.Licensing.LicensingService;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.AsynchronousExecution;

namespace PrireLin.Services.Implementation.Application.Licensing.LicensingService
{
	/// <summary>
	/// Apply Wrapper pattern to <see cref="ILicensingServer"/>. The underlying server api is fixed to an specific api while still allowing multi
	/// client capabilities. Additional to this, the client implementation will only operate on the bsase intance given in ctor.
	/// </summary>
	public class LicensingPortWrapper :
		ServiceBase,
		ILicensingServer
	{
		/// <summary>
		/// Every request passes the fixed client and sequence domain, so one multi-client server
		/// can serve many wrappers.
		/// </summary>
		private IMultiClientLicensingServer _server;
		private ILicensingClient _client;
		private readonly string _sequenceDomain;

		/// <summary>
		/// Create a instance to apply the adapter behaviour to <see cref="ILicensingServer"/> service interface implementations.
		/// </summary>
		/// <param name="server">Reference to an multi client service instance</param>
		/// <param name="client">Reference to client to redirect server replies</param>
		public LicensingPortWrapper(IMultiClientLicensingServer server, ILicensingClient client, string sequenceDomain)
		{
			// All three arguments must be non-null; the forwarding methods rely on this and do not
			// check again.
			DbC.RequireParameterNotNull(this, sequenceDomain);
			DbC.RequireParameterNotNull(this, client);
			DbC.RequireParameterNotNull(this, server);

			_sequenceDomain = sequenceDomain;
			_client = client;
			_server = server;
		}
 
		/// <summary>
		/// Explicitly dispose owned objects to create deterministic destruction.
		/// </summary>
		/// <param name="disposing"><c>true</c> if and only if explizit dispose was called</param>
		protected override void Dispose(bool disposing)
		{
			// Only the references are dropped; neither the server nor the client is disposed, as
			// this wrapper does not own them.
			if(disposing)
			{
				_server = null;
				_client = null;
			}

			base.Dispose(disposing);
		}

		public void GetOperationLicenseRequest(int requestId, string operation)
		{
			// Calls after Dispose fail with NullReferenceException, since _server has been
			// cleared.
			_server.GetOperationLicenseRequest(_client, _sequenceDomain, requestId, operation);
		}

		public void ReleaseOperationLicenseRequest(int requestId, string operation)
		{
			_server.ReleaseOperationLicenseRequest(_client, _sequenceDomain, requestId, operation);
		}

		public void GetKeyDescriptorRequest(int requestId, string licenseActivationKey)
		{
			_server.GetKeyDescriptorRequest(_client, _sequenceDomain, requestId, licenseActivationKey);
		}

		public void GetKeyDescriptorRequest(int requestId, string licenseActivationKey, string deviceSerial)
		{
			_server.GetKeyDescriptorRequest(_client, _sequenceDomain, requestId, licenseActivationKey, deviceSerial);
		}

		public void GetLicensesRequest(int requestId)
		{
			_server.GetLicensesRequest(_client, _sequenceDomain, requestId);
		}

		public void GetLicenseKeysRequest(int requestId)
		{
			_server.GetLicenseKeysRequest(_client, _sequenceDomain, requestId);
		}

		public void GetActiveLicenseRequest(int requestId)
		{
			_server.GetActiveLicenseRequest(_client, _sequenceDomain, requestId);
		}

		public void SetConnectedDeviceSerialRequest(int requestId, string deviceSerial)
		{
			_server.SetConnectedDeviceSerialRequest(_client, _sequenceDomain, requestId, deviceSerial);
		}

		public void GetDeviceReleaseKeyRequest(int requestId, IKeyDescriptor licenseActivationKey, string deviceActivationKey, string deviceSerial)
		{
			_server.GetDeviceReleaseKeyRequest(_client, _sequenceDomain, requestId, licenseActivationKey, deviceActivationKey, deviceSerial);
		}
	}
}
