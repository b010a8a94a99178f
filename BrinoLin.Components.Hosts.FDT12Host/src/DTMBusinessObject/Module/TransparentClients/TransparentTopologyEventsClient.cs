/*
 * Forwards each topology-event response to an inner client that is supplied after construction, so
 * callers can hold this object before its target exists. SetClient must run before any response
 * method. Each response method checks that the inner client is set and then passes the request id
 * and result through unchanged.
 */
using BrinoLin.Infrastructure.Exceptions;

using BrinoLin.Infrastructure.DesignByContract;

using BrinoLin.Services.Extension.Fdt.Topology.TopologyEventsService;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module.TransparentClients
{
	internal class TransparentTopologyEventsClient : TransparentBaseClient, ITopologyEventsClient
	{
		ITopologyEventsClient _Client = null;

		internal TransparentTopologyEventsClient()
		{
		}

		internal override void SetClient (BrinoLin.Services.AbstractService.IAbstractClient client)
		{
			// The check runs before the cast is stored, so a client that does not implement
			// ITopologyEventsClient is rejected here rather than leaving _Client null.
			DbC.Require(this, client as ITopologyEventsClient != null, "ITopologyEventsClient is necessary.");
			_Client = client as ITopologyEventsClient;
		}

		#region ITopologyEventsClient members
		public void AddChildDtmResponse(int requestId, BrinoLinException result)
		{
			// If SetClient has not run yet, _Client is still null and this check catches it before
			// the forwarding call.
			DbC.RequireMemberNotNull(this, _Client);
			_Client.AddChildDtmResponse(requestId, result);
		}

		public void ChildDtmParametersChangedResponse(int requestId, BrinoLinException result)
		{
			DbC.RequireMemberNotNull(this, _Client);
			_Client.ChildDtmParametersChangedResponse(requestId, result);
		}

		public void RemoveChildDtmResponse(int requestId, BrinoLinException result)
		{
			DbC.RequireMemberNotNull(this, _Client);
			_Client.RemoveChildDtmResponse(requestId, result);
		}

		public void ValidateAddChildDtmResponse(int requestId, BrinoLinException result)
		{
			DbC.RequireMemberNotNull(this, _Client);
			_Client.ValidateAddChildDtmResponse(requestId, result);
		}

		public void ValidateRemoveChildDtmResponse(int requestId, BrinoLinException result)
		{
			DbC.RequireMemberNotNull(this, _Client);
			_Client.ValidateRemoveChildDtmResponse(requestId, result);
		}
		#endregion
	}
}
