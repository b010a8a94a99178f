/*
 * Forwards data access response callbacks to a real client that is installed later through
 * SetClient. This lets the connection hand out this object before the actual client is known. The
 * wrapped client starts out null, and each forwarding method requires it to be non-null before
 * delegating, so SetClient must run before any response is forwarded. Arguments pass through
 * unchanged.
 */
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.DataAccess.DataAccessService;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module.TransparentClients
{
	/// <summary>
	/// During the establishment of a connection between clients and server a transparent client is provided by the client management. 
	/// It passes all method calls through to the actually used client.
	/// 
	/// To provide a client of a service use <see cref="BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ModuleManager.ModuleManager"/>.
	/// </summary>
	internal class TransparentDataAccessClient : TransparentBaseClient, IDataAccessClient
	{
		/// <summary>
		/// This is the target of every forwarded call. It stays null until SetClient runs and can
		/// be replaced by a later SetClient call.
		/// </summary>
		private IDataAccessClient _Client;

		#region ctor
		internal TransparentDataAccessClient()
		{
			_Client = null;
		}
		#endregion

		#region IDataAccessClient members

		internal override void SetClient(IAbstractClient client)
		{
			// The client is type-checked before it is stored, so a non-null _Client always
			// implements IDataAccessClient.
			DbC.Require(this, client as IDataAccessClient != null, "IDataAccessClient is necessary.");

			_Client = client as IDataAccessClient;
		}

        public void SetAccessModeResponse(int requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result)
        {
            // This guard runs in every forwarding method and catches a response that arrives
            // before SetClient has supplied the real client.
            DbC.RequireMemberNotNull(this, _Client);

            _Client.SetAccessModeResponse(requestId, result);
        }

        /// <summary>
        /// The dataObjects array is passed through as the same reference.
        /// </summary>
        public void ReadDataObjectsResponse(int requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result, ReadResponseData[] dataObjects)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.ReadDataObjectsResponse(requestId, result, dataObjects);
        }

        /// <summary>
        /// The clientReferences array is passed through unchanged.
        /// </summary>
        public void WriteDataObjectsResponse(int requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result, int[] clientReferences)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.WriteDataObjectsResponse(requestId, result, clientReferences);
        }

        /// <summary>
        /// Commit, rollback and freeze responses follow the same forward-after-check pattern and
        /// differ only in the target method.
        /// </summary>
        public void CommitResponse(int requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.CommitResponse(requestId, result);
        }

        public void RollbackResponse(int requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.RollbackResponse(requestId, result);
        }

        public void FreezeResponse(int requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException result)
        {
            DbC.RequireMemberNotNull(this, _Client);

            _Client.FreezeResponse(requestId, result);
        }

		#endregion
	}
}
