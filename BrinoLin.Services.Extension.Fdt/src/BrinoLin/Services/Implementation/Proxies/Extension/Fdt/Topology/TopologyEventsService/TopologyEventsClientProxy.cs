using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyEventsService;

namespace BrinoLin.Services.Implementation.Proxies.Extension.Fdt.Topology.TopologyEventsService
{
	/// <summary>
	/// Proxy that forwards every topology-event response unchanged to the wrapped client, so
	/// callers hold this object instead of the real subject.
	/// </summary>
	public class TopologyEventsClientProxy : ServiceBase, ITopologyEventsClient
	{
		#region construction and destruction
		public TopologyEventsClientProxy(ITopologyEventsClient realSubject)
		{
			// A null subject is rejected here, so every forwarding method below can call it
			// without a check.
			DbC.RequireParameterNotNull(this, realSubject);
			_realSubject = realSubject;
		}
		#endregion construction and destruction

		#region implementation of ITopologyEventsClient
		/// <summary>
		/// This method is called to report the response to an
		/// <see cref="ITopologyEventsService.AddChildDtm"/> request.
		/// </summary>
		/// <param name="requestId">The identifier of the request. This identifier is used to
		/// present the semantics of the <see cref="ReceiveResponse "/> action
		/// as specified in the IEC-61804 standard.
		/// </param>
		/// <param name="result">An exception indicating the error occurred while processing
		/// the request.</param>
		public void AddChildDtmResponse(int requestId, CoDIAException result)
		{
			// The request id is passed through untouched; the real subject uses it to match this
			// response to its pending request.
			_realSubject.AddChildDtmResponse(requestId, result);
		}

		/// <summary>
		/// This method is called to report the response to an
		/// <see cref="ITopologyEventsService.ChildDtmParametersChanged "/> request.
		/// </summary>
		/// <param name="requestId">The identifier of the request. This identifier is used to
		/// present the semantics of the <see cref="ReceiveResponse "/> action
		/// as specified in the IEC-61804 standard.
		/// </param>
		/// <param name="result">An exception indicating the error occurred while processing
		/// the request.</param>
		public void ChildDtmParametersChangedResponse(int requestId, CoDIAException result)
		{
			// The result exception is forwarded as received, including null, and no error is
			// raised at this layer.
			_realSubject.ChildDtmParametersChangedResponse(requestId, result);
		}

		/// <summary>
		/// This method is called to report the response to an
		/// <see cref="ITopologyEventsService.RemoveChildDtm"/> request.
		/// </summary>
		/// <param name="requestId">The identifier of the request. This identifier is used to
		/// present the semantics of the <see cref="ReceiveResponse "/> action
		/// as specified in the IEC-61804 standard.
		/// </param>
		/// <param name="result">An exception indicating the error occurred while processing
		/// the request.</param>
		public void RemoveChildDtmResponse(int requestId, CoDIAException result)
		{
			// Forwarding runs on the caller's thread; anything the real subject throws reaches the
			// caller directly.
			_realSubject.RemoveChildDtmResponse(requestId, result);
		}

		/// <summary>
		/// This method is called to report the response to an
		/// <see cref="ITopologyEventsService.ValidateAddChildDtm "/> request.
		/// </summary>
		/// <param name="requestId">The identifier of the request. This identifier is used to
		/// present the semantics of the <see cref="ReceiveResponse "/> action
		/// as specified in the IEC-61804 standard.
		/// </param>
		/// <param name="result">An exception indicating the error occurred while processing
		/// the request.</param>
		public void ValidateAddChildDtmResponse(int requestId, CoDIAException result)
		{
			// Validation responses are forwarded the same way as the add and remove responses,
			// with no extra checking here.
			_realSubject.ValidateAddChildDtmResponse(requestId, result);
		}

		/// <summary>
		/// This method is called to report the response to an
		/// <see cref="ITopologyEventsService.ValidateRemoveChildDtm "/> request.
		/// </summary>
		/// <param name="requestId">The identifier of the request. This identifier is used to
		/// present the semantics of the <see cref="ReceiveResponse "/> action
		/// as specified in the IEC-61804 standard.
		/// </param>
		/// <param name="result">An exception indicating the error occurred while processing
		/// the request.</param>
		public void ValidateRemoveChildDtmResponse(int requestId, CoDIAException result)
		{
			_realSubject.ValidateRemoveChildDtmResponse(requestId, result);
		}
		#endregion

		#region private fields
		/// <summary>
		/// Set once in the constructor and never replaced, so every call from this proxy reaches
		/// the same client.
		/// </summary>
		private readonly ITopologyEventsClient _realSubject;
		#endregion private fields
	}
}
