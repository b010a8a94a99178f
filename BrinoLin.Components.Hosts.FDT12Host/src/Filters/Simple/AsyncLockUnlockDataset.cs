/*
 * Rewrites lock and unlock dataset container requests before they reach the base filter, and
 * leaves every other call untouched. A matching call must already be synchronous. It is replaced
 * by a call built with new attributes marking it as outgoing, synchronous on the thread pool, with
 * a default return value of false.
 */
using BrinoLin.Components.Hosts.FDT12Host.BaseFilter;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using System;

namespace BrinoLin.Components.Hosts.FDT12Host.Filters.Simple
{
    public sealed class AsyncLockUnlockDataset : SimpleFilterBase
    {
		public AsyncLockUnlockDataset( HostRuntimeInformation hostRuntimeInformation ) : base(hostRuntimeInformation)
		{
		}

		protected override CallRuntimeInformation ExecuteRequest(int requestId, CallRuntimeInformation requestCall)
		{
			CallRuntimeInformation request = requestCall;
			// Signals are matched by reference identity, so only these exact request signal
			// objects are filtered.
			if(object.ReferenceEquals(requestCall.DTMStateMachineSignal, FDTSignals.IFdtContainer.LockDataSet.Request) ||
				object.ReferenceEquals(requestCall.DTMStateMachineSignal, FDTSignals.IFdtContainer.UnlockDataSet.Request))
			{
				DbC.Assert(this, requestCall.IsSynchronous(),
					"Call 'FDTSignals.IFdtContainer.Lock/UnlockDataSet.Request' must be synchronous");
				Attribute[] requestAttributes = new Attribute [3]
					{
						new FDTOutgoingAttribute(),
						new SynchronousAttribute(ThreadModes.ThreadPool),
						new DefaultReturnValueAttribute(false)
					};
				LogTrace.Trace(this, "Filtering 'FDTSignals.IFdtContainer.Lock/UnlockDataSet.Request' ...");
				request = FilterCallRuntimeInfo.CreateWithChangedAttributes(requestCall, requestAttributes);
			}
			// Calls that do not match reach the base filter as the original requestCall.
			return base.ExecuteRequest (requestId, request);
		}
    }
}
