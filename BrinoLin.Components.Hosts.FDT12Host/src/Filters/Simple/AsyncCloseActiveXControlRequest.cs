using System;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.BaseFilter;

namespace BrinoLin.Components.Hosts.FDT12Host.Filters.Simple
{
	/// <summary>
	/// Filter that changes the asynchronous mode of the invoked methods
	/// </summary>
	public sealed class AsyncCloseActiveXControlRequest : SimpleFilterBase
	{
		#region constructor

		/// <summary>
		/// default constructor creates an instance and sets all values to its initial values.
		/// </summary>
		/// <param name="hostRuntimeInformation">public host runtime information</param>
		public AsyncCloseActiveXControlRequest(HostRuntimeInformation hostRuntimeInformation)
			: base(hostRuntimeInformation)
		{
		}

		#endregion

		#region execution methods

		/// <summary>
		/// Filter code which replaces the attributes of 'CloseActiveXControlRequest' calls
		/// so that they are executed as asynchronous notifications in the thread pool.
		/// </summary>
		/// <param name="requestId">unique request id necessary to assign response to request</param>
		/// <param name="requestCall">call</param>
		/// <returns>result object of the called method (only 'BrinoLinError' will be returned if a general error has been occured).</returns>
		/// <exception cref="BrinoLin.Infrastructure.Exceptions.BrinoLinException"/>
		protected override CallRuntimeInformation ExecuteRequest(int requestId, CallRuntimeInformation requestCall)
		{
			// Every call other than CloseActiveXControlRequest.Request passes through unchanged.
			CallRuntimeInformation call = requestCall;
			if (requestCall.DTMStateMachineSignal == FDTSignals.IFdtActiveX.CloseActiveXControlRequest.Request)
			{
				// The incoming call must already be asynchronous; this filter only changes how the
				// asynchronous call is carried out.
				DbC.Assert(this, requestCall.IsAsynchronous(), "Call 'FDTSignals.IFdtActiveX.CloseActiveXControlRequest.Request' must be Asynchronous");

				// The attribute set replaces the call's existing attributes, so all three must be
				// listed here.
				Attribute[] atts = new Attribute[3];
				atts[0] = new FDTOutgoingAttribute();								
				// As a notification in the thread pool, the caller does not wait for a response.
				atts[1] = new AsynchronousAttribute(AsynchronousCallType.AsynchronousNotification, ThreadModes.ThreadPool);								
				// Because no response comes back, this default value stands in as the call's
				// return value.
				atts[2] = new DefaultReturnValueAttribute(true);
			
				LogTrace.Trace(this, "Filtering 'FDTSignals.IFdtActiveX.CloseActiveXControlRequest.Request' ...");
				// A new call object is built with the replaced attributes, and requestCall is
				// passed on as it was.
				call = FilterCallRuntimeInfo.CreateWithChangedAttributes(requestCall, atts);							
			}
			return base.ExecuteRequest(requestId, call);
		}

		#endregion
	}
}
