/*
 * A filter that, for SetCommunication request calls on device or gateway DTMs, sets the call's
 * first argument to true and logs it, then hands the call to the base filter. Every other call
 * passes through unchanged.
 */
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Configuration;
using static BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.FDTSignals;
using BrinoLin.Components.Hosts.FDT12Host.BaseFilter;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Components.Hosts.FDT12Host.Filters.Simple
{
    public sealed class SetCommunicationAddDummyParent : SimpleFilterBase
    {
        public SetCommunicationAddDummyParent(HostRuntimeInformation hostRuntimeInformation) : base(hostRuntimeInformation)
        {
        }

        protected override object ExecuteInternal(CallRuntimeInformation syncCall)
        {
            CallRuntimeInformation filteredCall = syncCall;

            // The casts to object make this a reference comparison, so only the SetCommunication
            // request signal instance itself matches.
            if ((object)syncCall.DTMStateMachineSignal == (object)IDtm.SetCommunication.Request)
            {
                if (RuntimeInformation.DeviceTypeInformation.DTMType == DTMType.Device || RuntimeInformation.DeviceTypeInformation.DTMType == DTMType.Gateway)
                {
                    // Changes the argument array in place, so any copied CallRuntimeInformation
                    // sharing this array sees the change too. The call needs at least one
                    // argument, or the index throws.
                    syncCall.DestinationMethodParameters[0] = true;

                    LogTrace.Trace(this, string.Format("Filtering '{0}' ...", syncCall.DTMStateMachineSignal));
                }
            }

            // filteredCall refers to the same object as syncCall, so the base filter receives the
            // modified call.
            return base.ExecuteInternal(filteredCall);

        }
    }
}
