/*
 * Defines the fixed set of signal objects used by the function manager's sequence state machine.
 * Seven are HostManagerSignal instances with no argument types, so each builds its own Succeeded
 * and Failed secondary signals when created. One is a HostInternalSignal. All are static readonly,
 * so each is created once and shared by every user of this class.
 */
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.FunctionManager.StateMachine
{
    internal class FunctionManagerSequenceSignals
    {
       public static readonly HostManagerSignal Activate = new HostManagerSignal("Sequence_Activate", typeof(FunctionManagerSequenceSignals), null);
        public static readonly HostManagerSignal Deactivate = new HostManagerSignal("Sequence_Deactivate", typeof(FunctionManagerSequenceSignals), null);
        public static readonly HostManagerSignal GetFunctions = new HostManagerSignal("Sequence_GetFunctions", typeof(FunctionManagerSequenceSignals), null);
        public static readonly HostManagerSignal Disposing = new HostManagerSignal("Sequence_Disposing", typeof(FunctionManagerSequenceSignals), null);
        public static readonly HostManagerSignal OpenGUIError = new HostManagerSignal("Sequence_OpenGUIError", typeof(FunctionManagerSequenceSignals), null);
        public static readonly HostManagerSignal CreateControlModule = new HostManagerSignal("Sequence_CreateControlModule", typeof(FunctionManagerSequenceSignals), null);
        public static readonly HostManagerSignal CancelRequest = new HostManagerSignal("Sequence_CancelRequest", typeof(FunctionManagerSequenceSignals), null);
        /// <summary>
        /// As a HostInternalSignal this reports the Internal signal type and has no Succeeded or
        /// Failed pair.
        /// </summary>
        public static readonly HostInternalSignal ProcessNextSignal = new HostInternalSignal("ProcessNextSignal", typeof(FunctionManagerSequenceSignals));
    }
}
