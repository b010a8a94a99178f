/*
 * Forwards transaction and connection response callbacks to a real client installed later through
 * SetClient, so the connection can hand out this object before that client is known. The wrapped
 * client starts null, and each method requires it to be non-null, so SetClient must come first.
 * The first four methods call ITransactionManagementClient members directly. The last four cast
 * the same object to ICommunicationManagementClient before calling it. The alias below makes
 * TransactionResponseBase refer to the type from the PrireLin namespace.
 */
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;

using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using TransactionResponseBase = PrireLin.Services.Application.Communication.TransactionManagementService.TransactionResponseBase;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module.TransparentClients
{
	/// <summary>
	/// During the establishment of a connection between clients and server a transparent client is provided by the client management. 
	/// It passes all method calls through to the actually used client.
	/// 
	/// To provide a client of a service use <see cref="BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ModuleManager.ModuleManager"/>.
	/// </summary>
	internal class TransparentTransactionManagementClient : TransparentBaseClient, ITransactionManagementClient
	{
		/// <summary>
		/// This is the target of every forwarded call. It is typed as ITransactionManagementClient
		/// and stays null until SetClient.
		/// </summary>
		private ITransactionManagementClient _Client;

		#region ctor
		internal TransparentTransactionManagementClient()
		{
			_Client = null;
		}
		#endregion

		#region ITransactionManagementClient members

		internal override void SetClient(IAbstractClient client)
		{
			// Only ITransactionManagementClient is verified here. The
			// ICommunicationManagementClient casts further down rely on the same object
			// implementing that interface too.
			DbC.Require(this, client as ITransactionManagementClient != null, "ITransactionManagementClient is necessary.");

			_Client = client as ITransactionManagementClient;
		}

        /// <summary>
        /// The transactionResponses array uses the aliased TransactionResponseBase type and is
        /// passed through as the same reference.
        /// </summary>
        public void ExecuteTransactionsResponse(int requestId, BrinoLinException result, ConnectionHandle handle, TransactionResponseBase[] transactionResponses)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.ExecuteTransactionsResponse(requestId, result, handle, transactionResponses);
        }

        /// <summary>
        /// The lock reference string returned by the server reaches the client unchanged.
        /// </summary>
        public void LockConnectionResponse(int requestId, BrinoLinException result, ConnectionHandle handle, string lockReference)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.LockConnectionResponse(requestId, result, handle, lockReference);
        }

        /// <summary>
        /// Lock state change notifications are unsolicited, so they carry no request id, only the
        /// handle and the new state.
        /// </summary>
        public void LockStateChangedNotification(ConnectionHandle handle, bool newLockState)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.LockStateChangedNotification(handle, newLockState);
        }

        /// <summary>
        /// Unlock responses carry only the handle, with no extra payload.
        /// </summary>
        public void UnlockConnectionResponse(int requestId, BrinoLinException result, ConnectionHandle handle)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.UnlockConnectionResponse(requestId, result, handle);
        }

        /// <summary>
        /// If the wrapped object does not implement ICommunicationManagementClient, this explicit
        /// cast throws InvalidCastException at run time.
        /// </summary>
        public void AbortConnectionResponse(int requestId, BrinoLinException result, AbortResponseParameters parameters)
        {
            DbC.RequireMemberNotNull(this, _Client);

            ((ICommunicationManagementClient)_Client).AbortConnectionResponse(requestId, result, parameters);
        }

        /// <summary>
        /// The close response is forwarded through the same interface cast as the abort response.
        /// </summary>
        public void CloseConnectionResponse(int requestId, BrinoLinException result, CloseResponseParameters parameters)
        {
            DbC.RequireMemberNotNull(this, _Client);

            ((ICommunicationManagementClient)_Client).CloseConnectionResponse(requestId, result, parameters);
        }

        /// <summary>
        /// Aborted-connection notifications carry no request id and reach the client through the
        /// communication management interface.
        /// </summary>
        public void ConnectionAbortedNotification(ConnectionHandle handle, AbortResponseParameters parameters)
        {
            DbC.RequireMemberNotNull(this, _Client);

            ((ICommunicationManagementClient)_Client).ConnectionAbortedNotification(handle, parameters);
        }

        /// <summary>
        /// The open response delivers both the new connection handle and its parameters through the
        /// interface cast.
        /// </summary>
        public void OpenConnectionResponse(int requestId, BrinoLinException result, ConnectionHandle handle, OpenResponseParameters parameters)
        {
            DbC.RequireMemberNotNull(this, _Client);

            ((ICommunicationManagementClient)_Client).OpenConnectionResponse(requestId, result, handle, parameters);
        }

		#endregion
	}
}
