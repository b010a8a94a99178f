using System;
using BrinoLin.Components.Hosts.FDT12Host.BaseFilter;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Components.Hosts.FDT12Host.Filters.Simple
{
    /// <summary>
    /// This filter handles OpenActiveXControlRequest and makes them
    /// asynchronous, while keeping them synchronous for the protocol machine.
    /// </summary>
    /// <remarks>This should not be here, because it is the policy of the protocol machine that there is
    /// a difference. Better would be some kind of FDT-Dialog with protocol stuff...</remarks>
    public sealed class AsyncOpenActiveXControlRequest : SimpleFilterBase
    {
        #region Other Methods
        public AsyncOpenActiveXControlRequest(HostRuntimeInformation hostRuntimeInformation)
            : base(hostRuntimeInformation)
        {
        }

        protected override CallRuntimeInformation ExecuteRequest(int requestId, CallRuntimeInformation requestCall)
        {
            CallRuntimeInformation processedCall = requestCall;
            // Only the open-dialog request is changed; every other call passes through unaltered.
            if (requestCall.DTMStateMachineSignal == BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.FDTSignals.IFdtActiveX.OpenActiveXControlRequest.Request)
            {
                // The incoming call must already be asynchronous; the filter only swaps its
                // attributes to a thread-pool notification.
                DbC.Assert(this, requestCall.IsAsynchronous(), "Call 'FDTSignals.IFdtActiveX.OpenActiveXControlRequest.Request' must be asynchronous");

                // DefaultReturnValueAttribute(true) lets the caller get true at once while the
                // dialog opens on a pool thread, so the protocol machine still sees a completed
                // synchronous call.
                Attribute[] attributes =
                        {
                            new BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.FDTOutgoingAttribute(),
                            new AsynchronousAttribute(AsynchronousCallType.AsynchronousNotification, ThreadModes.ThreadPool),
                            new DefaultReturnValueAttribute(true)
                        };
                LogTrace.Trace(this, "Filtering 'FDTSignals.IFdtActiveX.OpenActiveXControlRequest.Request' ...");
                processedCall = FilterCallRuntimeInfo.CreateWithChangedAttributes(requestCall, attributes);
            }
            // The base filter always runs, with either the original or the rewritten call
            // information.
            return base.ExecuteRequest(requestId, processedCall);
        }
        #endregion
    }
}
