/*
 * Implements ITopologyEventsServer by forwarding each of its five calls (AddChildDtmRequest,
 * RemoveChildDtmRequest, their two Validate counterparts and ChildDtmParametersChangedRequest)
 * unchanged to the server object given at construction, with its request id, nested call handle,
 * channel and DTM reference. The proxy keeps only that target and adds no logic of its own.
 */
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyEventsService;
using BrinoLin.Services.Implementation;
using BrinoLin.Infrastructure.DesignByContract;


namespace BrinoLin.Services.Implementation.Proxies.Extension.Fdt.Topology.TopologyEventsService
{
  public class TopologyEventsServerProxy : ServiceBase, ITopologyEventsServer
	{
		private readonly ITopologyEventsServer _realSubject;

		public TopologyEventsServerProxy(ITopologyEventsServer realSubject)
		{
			// Rejected here so the forwarding methods can call the target without checking it.
			DbC.RequireParameterNotNull(this, realSubject);
			_realSubject = realSubject;
		}

		#region ITopologyEventsServer Members

		public void AddChildDtmRequest(int requestId, NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, DtmReference dtmReference)
		{
			_realSubject.AddChildDtmRequest(requestId, nestedCallHandle, dtmChannel, dtmReference);
		}

		/// <summary>
		/// Takes no channel, unlike the other four requests, so only the id, the handle and the
		/// reference are passed on.
		/// </summary>
		public void ChildDtmParametersChangedRequest(int requestId, NestedCallHandle nestedCallHandle, DtmReference dtmReference)
	  {
      _realSubject.ChildDtmParametersChangedRequest(requestId, nestedCallHandle, dtmReference);
		}

		public void RemoveChildDtmRequest(int requestId, NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, DtmReference dtmReference)
	  {
		  _realSubject.RemoveChildDtmRequest(requestId, nestedCallHandle, dtmChannel, dtmReference);
		}

	  public void ValidateAddChildDtmRequest(int requestId, NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, DtmReference dtmReference)
	  {
		  _realSubject.ValidateAddChildDtmRequest(requestId, nestedCallHandle, dtmChannel, dtmReference);
	  }

	  public void ValidateRemoveChildDtmRequest(int requestId, NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, DtmReference dtmReference)
	  {
		  _realSubject.ValidateRemoveChildDtmRequest(requestId, nestedCallHandle, dtmChannel, dtmReference);
	  }

	  #endregion
  }
}
