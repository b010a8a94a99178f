/*
 * Declares the named signals that the lifetime manager's sequence state machine uses for each
 * lifetime step: environment extended, IDtmInitNew, prepare to release and save.
 */
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.LifetimeManager.StateMachine
{
    internal class LifetimeManagerSequenceSignals
    {
        #region Signals

        /// <summary>
        /// Each signal is a shared static HostManagerSignal instance whose owning type is this
        /// class, so other code refers to the field itself rather than building its own signal.
        /// </summary>
        public static readonly HostManagerSignal EnvironmentExtended = new HostManagerSignal(
            "Sequence_Activate", typeof(LifetimeManagerSequenceSignals), null);

        public static readonly HostManagerSignal IDtmInitNew = new HostManagerSignal(
            "Sequence_Activate", typeof(LifetimeManagerSequenceSignals), null);
        
        public static readonly HostManagerSignal PrepareToRelease = new HostManagerSignal(
            "Sequence_Activate", typeof(LifetimeManagerSequenceSignals), null);
        
        public static readonly HostManagerSignal Save = new HostManagerSignal(
            "Sequence_Activate", typeof(LifetimeManagerSequenceSignals), null);
        #endregion
    }
}
