/*
 * Forwards direct execution responses to a client that is attached after construction.
 */
using BrinoLin.Services.Extension.Fdt.Topology.DirectExecutionService;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module.TransparentClients
{
	class TransparentDirectExecutionClient : TransparentBaseClient, IDirectExecutionClient
	{
		private IDirectExecutionClient _Client;

		internal TransparentDirectExecutionClient()
		{
			_Client = null;
		}

		internal override void SetClient(IAbstractClient client)
		{
			// Any client that does not implement IDirectExecutionClient is rejected here, so the
			// field holds either null or a matching client.
			DbC.Require(this, client as IDirectExecutionClient != null, "IDirectExecutionClient is necessary.");
			_Client = client as IDirectExecutionClient;
		}

		public void ExecuteIncomingCallResponse(int requestId, CoDIAException result, string functionResult)
		{
			// Calling this before SetClient fails the contract check instead of throwing a null
			// reference.
			DbC.RequireMemberNotNull(this, _Client);

			_Client.ExecuteIncomingCallResponse(requestId, result, functionResult);
		}
	}
}
