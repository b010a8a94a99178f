/*
 * Filters requests so that an OnInvokedFunctionFinished request always carries true as its second
 * destination method parameter, then passes every request on to the base filter.
 */
using BrinoLin.Components.Hosts.FDT12Host.BaseFilter;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Infrastructure.Logging;
namespace BrinoLin.Components.Hosts.FDT12Host.Filters.Simple
{
    public sealed class OnInvokedFunctionFinishedAlwaysSuccess : SimpleFilterBase
    {
        public OnInvokedFunctionFinishedAlwaysSuccess(HostRuntimeInformation hostRuntimeInformation)
            : base(hostRuntimeInformation)
        {
        }
        #region SimpleFilterBase ...
        protected override CallRuntimeInformation ExecuteRequest(int requestId, CallRuntimeInformation requestCall)
        {
            // finalRequest is the same object as requestCall, so the change made below is what
            // base.ExecuteRequest receives.
            CallRuntimeInformation finalRequest = requestCall;
            // Any other signal passes through unchanged.
            if (finalRequest.DTMStateMachineSignal == FDTSignals.IDtmEvents.OnInvokedFunctionFinished.Request)
            {
                finalRequest.DestinationMethodParameters[1] = true;
                LogTrace.Trace(this, string.Format("Filtering '{0}' ...", finalRequest.DTMStateMachineSignal));
            }
            return base.ExecuteRequest(requestId, requestCall);
        }
        #endregion
    }
}
