/*
 * Filter that rewrites only the OnProgress event request: it replaces that request's attributes
 * with an FDTOutgoing attribute, a Synchronous attribute on the thread pool and a default return
 * value of true. Every other call goes on to the base filter unchanged.
 */
using BrinoLin.Components.Hosts.FDT12Host.BaseFilter;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;

namespace BrinoLin.Components.Hosts.FDT12Host.Filters.Simple
{
    public sealed class OnProgress : SimpleFilterBase
    {
        public OnProgress(HostRuntimeInformation hostRuntimeInformation) : base(hostRuntimeInformation)
        {
        }

        protected override CallRuntimeInformation ExecuteRequest(int requestId, CallRuntimeInformation requestCall)
        {
            var newRequestCall = requestCall;
            if (requestCall.DTMStateMachineSignal == FDTSignals.IDtmEvents.OnProgress.Request)
            {
                // These attributes replace the call's whole attribute array instead of adding to
                // it, because CreateWithChangedAttributes builds the new call from this array
                // alone.
                var filterAttributes = new System.Attribute[]
                                           {
                                               new FDTOutgoingAttribute(),
                                               new SynchronousAttribute(ExecutionEngineComponents.Types.ThreadModes.ThreadPool),
                                               new DefaultReturnValueAttribute(true)
                                           };
                Infrastructure.Logging.LogTrace.Trace(this, "Filtering\t'FDTSignals.IDtmEvents.OnProgress.Request' ...");
                newRequestCall = FilterCallRuntimeInfo.CreateWithChangedAttributes(requestCall, filterAttributes);
            }
            return base.ExecuteRequest(requestId, newRequestCall);
        }
    }
}
