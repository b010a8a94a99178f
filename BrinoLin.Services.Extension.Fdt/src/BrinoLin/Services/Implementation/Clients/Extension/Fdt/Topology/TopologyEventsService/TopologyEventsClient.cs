/*
 * Turns each of the five topology event responses into a matching TopologyEventsClientData message
 * and hands it on to asynchronous execution. Every method takes the same two steps: it logs its
 * entry with the request id and result, then builds the message from those two values and passes
 * it to CoRoutine.ContinueSequence under the same request id. The class holds no state, so the
 * request id is the only thing that ties a response to the sequence it continues.
 */
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.AsynchronousExecution;     
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyEventsService;

namespace BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyEventsService
{
	/// <summary>
	/// implements the underlying functionality called by the local interface
	/// </summary>
	public class TopologyEventsClient : ServiceBase,ITopologyEventsClient
	{   

		#region ITopologyEventsClient Members
        
		/// <see cref="ITopologyEventsClient.AddChildDtmResponse"/>
		public void AddChildDtmResponse(int requestId, CoDIAException result)
		{
			// Tracing comes first, so the call is recorded even if building or continuing the
			// message throws.
			LogTrace.Method.Enter(this, "AddChildDtmResponse", requestId,result);
            TopologyEventsClientData.AddChildDtmResponse msg = 
                new TopologyEventsClientData.AddChildDtmResponse(requestId,result);
            // The message reaches its sequence only through requestId, so this must be the id that
            // was received, never a new one.
            CoRoutine.ContinueSequence(requestId, msg);
		}


        /// <see cref="ITopologyEventsClient.ChildDtmParametersChangedResponse"/>
		public void ChildDtmParametersChangedResponse(int requestId, CoDIAException result)
		{
			LogTrace.Method.Enter(this, "ChildDtmParametersChangedResponse", requestId,result);
            TopologyEventsClientData.ChildDtmParametersChangedResponse msg =
                new TopologyEventsClientData.ChildDtmParametersChangedResponse(requestId,result);
            // Same pattern as AddChildDtmResponse, with the parameters-changed message type.
            CoRoutine.ContinueSequence(requestId, msg);
		}


        /// <see cref="ITopologyEventsClient.RemoveChildDtmResponse"/>
		public void RemoveChildDtmResponse(int requestId, CoDIAException result)
		{
			LogTrace.Method.Enter(this, "RemoveChildDtmResponse", requestId,result);
            TopologyEventsClientData.RemoveChildDtmResponse msg =
                new TopologyEventsClientData.RemoveChildDtmResponse(requestId,result);
            // Only the message type differs from AddChildDtmResponse; requestId and result are
            // carried through unchanged.
            CoRoutine.ContinueSequence(requestId, msg);
		}
        
        /// <see cref="ITopologyEventsClient.ValidateAddChildDtmResponse"/>
		public void ValidateAddChildDtmResponse(int requestId, CoDIAException result)
		{
			LogTrace.Method.Enter(this, "ValidateAddChildDtmResponse", requestId,result);
            TopologyEventsClientData.ValidateAddChildDtmResponse msg =
                new TopologyEventsClientData.ValidateAddChildDtmResponse(requestId,result);
            CoRoutine.ContinueSequence(requestId, msg);
		}


        /// <see cref="ITopologyEventsClient.ValidateRemoveChildDtmResponse"/>
		public void ValidateRemoveChildDtmResponse(int requestId, CoDIAException result)
		{
			LogTrace.Method.Enter(this, "ValidateRemoveChildDtmResponse", requestId,result);
            TopologyEventsClientData.ValidateRemoveChildDtmResponse msg =
                new TopologyEventsClientData.ValidateRemoveChildDtmResponse(requestId,result);
            CoRoutine.ContinueSequence(requestId, msg);
		}

		#endregion
	}
}
