/*
 * Holds the fixed set of signals that the parameter manager's sequences use to report back to its
 * state machines. Each field is created once when the class is first used and shared by every
 * state machine. Every signal is built the same way: its name is "Sequence_" followed by the
 * field's name, this class is given as the owner type, and null is passed as the last argument.
 */
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager.StateMachine
{
    /// <summary>
    /// The signals with which the parameter manager's sequences report to its state machines that
    /// they have finished (their Succeeded and Failed secondary signals), and the upload and
    /// download requests that wait while a write is busy.
    /// </summary>
    internal class ParameterManagerSequenceSignals
    {
        /// <summary>
        /// All of these signals differ only by name; a new sequence's signal follows the same
        /// pattern with its own unique name.
        /// </summary>
        public static readonly HostManagerSignal Activate = new HostManagerSignal("Sequence_Activate", typeof(ParameterManagerSequenceSignals), null);
        public static readonly HostManagerSignal Deactivate = new HostManagerSignal("Sequence_Deactivate", typeof(ParameterManagerSequenceSignals), null);
        public static readonly HostManagerSignal Disposing = new HostManagerSignal("Sequence_Disposing", typeof(ParameterManagerSequenceSignals), null);
        /// <summary>
        /// Lock and Unlock are separate signals, so the ends of the two sequences can be told
        /// apart.
        /// </summary>
        public static readonly HostManagerSignal Lock = new HostManagerSignal("Sequence_Lock", typeof(ParameterManagerSequenceSignals), null);
        public static readonly HostManagerSignal Unlock = new HostManagerSignal("Sequence_Unlock", typeof(ParameterManagerSequenceSignals), null);
        public static readonly HostManagerSignal Save = new HostManagerSignal("Sequence_Save", typeof(ParameterManagerSequenceSignals), null);
        public static readonly HostManagerSignal GetParameters = new HostManagerSignal("Sequence_GetParameters", typeof(ParameterManagerSequenceSignals), null);
        public static readonly HostManagerSignal SetParameters = new HostManagerSignal("Sequence_SetParameters", typeof(ParameterManagerSequenceSignals), null);
        public static readonly HostManagerSignal GetChannelParameters = new HostManagerSignal("Sequence_GetChannelParameters", typeof(ParameterManagerSequenceSignals), null);
        public static readonly HostManagerSignal SetChannelParameters = new HostManagerSignal("Sequence_SetChannelParameters", typeof(ParameterManagerSequenceSignals), null);
        public static readonly HostManagerSignal GetDocumentation = new HostManagerSignal("Sequence_GetDocumentation", typeof(ParameterManagerSequenceSignals), null);
        /// <summary>
        /// These two are the only requests here; all other entries report that a sequence has
        /// finished.
        /// </summary>
        public static readonly HostManagerSignal UploadRequest = new HostManagerSignal("Sequence_UploadRequest", typeof(ParameterManagerSequenceSignals), null);
        public static readonly HostManagerSignal DownloadRequest = new HostManagerSignal("Sequence_DownloadRequest", typeof(ParameterManagerSequenceSignals), null);
    }
}
