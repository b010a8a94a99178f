/*
 * Forwards adapter response callbacks to a real client set later through SetClient, so the
 * connection can hand out this object before that client is known. These callbacks cover parameter
 * get and set, channel parameters, single-instance and single-device data access, and online
 * diagnosis status. The wrapped client starts null, and each method requires it to be non-null
 * before delegating, so SetClient must precede any response. The strings, typically documents or
 * tags, are passed through unchanged.
 */
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;

using BrinoLin.Services.Extension.Fdt.Application.DataAccess.FdtAdapterService;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module.TransparentClients
{
	/// <summary>
	/// During the establishment of a connection between clients and server a transparent client is provided by the client management. 
	/// It passes all method calls through to the actually used client.
	/// 
	/// To provide a client of a service use <see cref="BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ModuleManager.ModuleManager"/>.
	/// </summary>
	internal class TransparentFdtAdapterClient : TransparentBaseClient, IFdtAdapterClient
	{
		/// <summary>
		/// This is the target of every forwarded call. It stays null until SetClient and is
		/// overwritten by each later call.
		/// </summary>
		private IFdtAdapterClient _Client;

		#region ctor
		internal TransparentFdtAdapterClient()
		{
			// Starting from null makes a response that arrives before SetClient fail the member
			// check instead of reaching a leftover client.
			_Client = null;
		}
		#endregion

		#region IFdtAdapterClient methods

		internal override void SetClient(IAbstractClient client)
		{
			// The check tests for IFdtAdapterClient. Only its message text mentions another
			// interface name.
			DbC.Require(this, client as IFdtAdapterClient != null, "IFdtChannelParameterClient is necessary.");

			_Client = client as IFdtAdapterClient;
		}

        /// <summary>
        /// Both the document string and the tag go to the wrapped client as they are.
        /// </summary>
        public void GetParametersResponse(int requestId, BrinoLinException result, string doc, string tag)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.GetParametersResponse(requestId, result, doc, tag);
        }

        public void SetParametersResponse(int requestId, BrinoLinException result, string tag)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.SetParametersResponse(requestId, result, tag);
        }

        /// <summary>
        /// The channel parameter document is forwarded as a raw string.
        /// </summary>
        public void GetChannelParameterResponse(int requestId, BrinoLinException result, string xmlDocument)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.GetChannelParameterResponse(requestId, result, xmlDocument);
        }

        public void SetChannelParameterResponse(int requestId, BrinoLinException result)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.SetChannelParameterResponse(requestId, result);
        }

        /// <summary>
        /// The single-instance data access responses for item list, read and write each carry one
        /// response string.
        /// </summary>
        public void IDtmSingleInstanceDataAccessGetItemListResponse(int requestId, BrinoLinException result, string response)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.IDtmSingleInstanceDataAccessGetItemListResponse(requestId, result, response);
        }

        public void IDtmSingleInstanceDataAccessReadResponse(int requestId, BrinoLinException result, string response)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.IDtmSingleInstanceDataAccessReadResponse(requestId, result, response);
        }

        public void IDtmSingleInstanceDataAccessWriteResponse(int requestId, BrinoLinException result, string response)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.IDtmSingleInstanceDataAccessWriteResponse(requestId, result, response);
        }

        /// <summary>
        /// The single-device data access responses mirror the single-instance group, with separate
        /// target methods.
        /// </summary>
        public void IDtmSingleDeviceDataAccessItemListResponse(int requestId, BrinoLinException result, string response)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.IDtmSingleDeviceDataAccessItemListResponse(requestId, result, response);
        }

        public void IDtmSingleDeviceDataAccessReadResponse(int requestId, BrinoLinException result, string response)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.IDtmSingleDeviceDataAccessReadResponse(requestId, result, response);
        }

        public void IDtmSingleDeviceDataAccessWriteResponse(int requestId, BrinoLinException result, string response)
        {
            DbC.RequireMemberNotNull(this, _Client);
            
            _Client.IDtmSingleDeviceDataAccessWriteResponse(requestId, result, response);
        }

        /// <summary>
        /// The device status response goes through the same check-then-forward step as the other
        /// methods.
        /// </summary>
        public void IDtmOnlineDiagnosisGetDeviceStatusResponse(int requestId, BrinoLinException result, string response)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.IDtmOnlineDiagnosisGetDeviceStatusResponse(requestId, result, response);
        }

		#endregion
	}
}
