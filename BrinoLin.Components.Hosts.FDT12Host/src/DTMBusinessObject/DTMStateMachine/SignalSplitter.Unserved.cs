/*
 * Routes FDT calls that no manager of the host serves, and keeps no state of its own beyond the
 * SignalSplitter fields _sequenceDomainName and _hostConnector. Every handler builds a new
 * SequenceContext in _sequenceDomainName, so no two calls share a context object. It then takes
 * one of two paths: DelegateToUnkownManager with the call's own default result, or
 * DelegateToFrameApplication, which passes _hostConnector and the call's Sender to
 * Sequence_DelegateToFrom.
 */
namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine
{
    using System;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.DesignByContract;

    /// <summary>
    /// The FDT calls that no manager of this host serves. The information, diagnosis and online
    /// diagnosis requests of the frame are answered at once with the call's default result; the
    /// bulk data and audit trail calls of the DTM go out to the frame, and the frame's answer goes
    /// back to the caller.
    /// </summary>
    internal sealed partial class SignalSplitter
    {
        /// <summary>
        /// The seven handlers from here to IDtmOnlineDiagnosis_GetDeviceStatus_Request share one
        /// body. The result they hand on is read from the CallRuntimeInformation itself, so this
        /// class decides nothing about the answer's value.
        /// </summary>
        internal void IDtmInformation_GetInformation_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToUnkownManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation, callRuntimeInformation.DefaultExecutionResult);
        }

        internal void IDtmDiagnosis_Verify_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToUnkownManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation, callRuntimeInformation.DefaultExecutionResult);
        }

        internal void IDtmDiagnosis_Compare_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToUnkownManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation, callRuntimeInformation.DefaultExecutionResult);
        }

        internal void IDtmDiagnosis_InitCompare_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToUnkownManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation, callRuntimeInformation.DefaultExecutionResult);
        }

        internal void IDtmDiagnosis_ReleaseCompare_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToUnkownManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation, callRuntimeInformation.DefaultExecutionResult);
        }

        internal void IDtmOnlineDiagnosis_Compare_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToUnkownManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation, callRuntimeInformation.DefaultExecutionResult);
        }

        internal void IDtmOnlineDiagnosis_GetDeviceStatus_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToUnkownManager(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation, callRuntimeInformation.DefaultExecutionResult);
        }

        /// <summary>
        /// The four bulk data and audit trail handlers from here on supply no result of their own.
        /// Whatever answer the call gets comes through DelegateToFrameApplication, not from
        /// DefaultExecutionResult.
        /// </summary>
        internal void IFdtBulkData_GetInstanceRelatedPath_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToFrameApplication(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IFdtBulkData_GetProjectRelatedPath_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToFrameApplication(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IDtmAuditTrailEvents_OnStartTransaction_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToFrameApplication(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IDtmAuditTrailEvents_OnEndTransaction_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToFrameApplication(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        internal void IDtmAuditTrailEvents_OnAuditTrailEvent_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DelegateToFrameApplication(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        /// <summary>
        /// Shared by the four forwarding handlers. The context is checked, but the call is not, and
        /// the call must be non-null because its Sender is read.
        /// </summary>
        private void DelegateToFrameApplication(SequenceContext context, Int32 callIdentifier, CallRuntimeInformation call)
        {
            // The check runs before the call is handed on, so a null context stops here instead of
            // reaching the sequence.
            DbC.RequireParameterNotNull(this, context);
            // Hands the unchanged call identifier and call to Sequence_DelegateToFrom along with
            // _hostConnector and call.Sender, in that order. Each forwarded call therefore carries
            // its own sender rather than one fixed for the class.
            Sequence_DelegateToFrom(context, callIdentifier, call, _hostConnector, call.Sender);
        }
    }
}
