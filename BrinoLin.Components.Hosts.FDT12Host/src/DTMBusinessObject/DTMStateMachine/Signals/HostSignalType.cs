// codia
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals
{
    // Types
    #region Enumerations

    /// <summary>
    /// Specifies the signal types for dispatching
    /// </summary>
    public enum HostSignalType
    {
        /// <summary>
        /// To be used by the FDT API
        /// </summary>
        FDT,
        /// <summary>
        /// To be used by the CoDIA API
        /// </summary>
        CoDIA,
        /// <summary>
        /// To be used exclusively by the implementation
        /// </summary>
        Internal,
        /// <summary>
        /// To be used exclusively by sub-state machines to activate the containing state machine
        /// </summary>
        Managers,
        /// <summary>
        /// CoDIA under the framework's later name.
        /// </summary>
        BrinoLin = CoDIA,
        /// <summary>
        /// Informational signals, which get the default response; no signal of this host has this type.
        /// </summary>
        Info
    }
    #endregion
}
