/*
 * Copies a call's runtime information and swaps only its attribute array, so a filter can change
 * how that one call is executed.
 */
using System;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;

namespace BrinoLin.Components.Hosts.FDT12Host.BaseFilter
{
    internal sealed class FilterCallRuntimeInfo
    {
        private FilterCallRuntimeInfo()
        { }

        public static CallRuntimeInformation CreateWithChangedAttributes(
            CallRuntimeInformation requestCall, Attribute[] attributes)
        {
            // The handle, signal and method parameters pass through unchanged.
            return new CallRuntimeInformation(requestCall.NestedHandle, attributes, requestCall.DTMStateMachineSignal,
                                              requestCall.DestinationMethodParameters);
        }
    }
}
