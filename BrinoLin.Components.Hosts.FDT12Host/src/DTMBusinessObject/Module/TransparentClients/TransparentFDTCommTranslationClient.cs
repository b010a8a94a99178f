/*
 * Forwards communication translation response callbacks to a real client that is installed later
 * through SetClient. The connection can therefore hand out this object before that client is
 * known. The wrapped client starts null, and every forwarding method requires it to be non-null,
 * so SetClient must come first. Request ids, results and parameter objects are passed through
 * unchanged.
 */
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;

using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module.TransparentClients
{
	/// <summary>
	/// During the establishment of a connection between clients and server a transparent client is provided by the client management. 
	/// It passes all method calls through to the actually used client.
	/// 
	/// To provide a client of a service use <see cref="BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ModuleManager.ModuleManager"/>.
	/// </summary>
	internal class TransparentFDTCommTranslationClient : TransparentBaseClient, IFdtCommunicationTranslationClient
	{
		/// <summary>
		/// This is the target of every forwarded call. It stays null until SetClient and is
		/// replaced by each later SetClient call.
		/// </summary>
		private IFdtCommunicationTranslationClient _Client;

		#region ctor
		internal TransparentFDTCommTranslationClient()
		{
            _Client = null;
		}
		#endregion

		#region IFDTCommunicationTranslationClient Members

		internal override void SetClient(IAbstractClient client)
		{
            // Rejects any client that does not implement IFdtCommunicationTranslationClient, so
            // the stored reference is either null or correctly typed.
            DbC.Require(this, client as IFdtCommunicationTranslationClient != null, "IFdtCommunicationTranslationClient is necessary.");

			_Client = client as IFdtCommunicationTranslationClient;
		}

        /// <summary>
        /// Every forwarding method checks the installed client first, so a response that arrives
        /// before SetClient is stopped by the contract instead of being passed on.
        /// </summary>
        public void ConnectRequestResponse(int requestId, BrinoLinException result, ConnectRequestResponseData parameters)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.ConnectRequestResponse(requestId, result, parameters);
        }

        /// <summary>
        /// The parameters object is handed through as the same reference.
        /// </summary>
        public void DisconnectRequestResponse(int requestId, BrinoLinException result, DisconnectRequestResponseData parameters)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.DisconnectRequestResponse(requestId, result, parameters);
        }

        public void TransactionRequestResponse(int requestId, BrinoLinException result, TransactionRequestResponseData parameters)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.TransactionRequestResponse(requestId, result, parameters);
        }

        /// <summary>
        /// The abort response is forwarded with its own AbortResponseData type.
        /// </summary>
        public void AbortResponse(int requestId, BrinoLinException result, AbortResponseData parameters)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.AbortResponse(requestId, result, parameters);
        }

        /// <summary>
        /// The three OnXxxResponseResponse methods relay answers to callbacks in the same way as
        /// the plain responses above.
        /// </summary>
        public void OnConnectResponseResponse(int requestId, BrinoLinException result, OnConnectResponseResponseData parameters)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.OnConnectResponseResponse(requestId, result, parameters);
        }

        public void OnDisconnectResponseResponse(int requestId, BrinoLinException result, OnDisconnectResponseResponseData parameters)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.OnDisconnectResponseResponse(requestId, result, parameters);
        }

        public void OnTransactionResponseResponse(int requestId, BrinoLinException result, OnTransactionResponseResponseData parameters)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.OnTransactionResponseResponse(requestId, result, parameters);
        }

		#endregion
	}
}
