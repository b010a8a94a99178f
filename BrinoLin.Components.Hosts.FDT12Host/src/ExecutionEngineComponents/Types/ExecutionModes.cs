namespace BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types
{
    /// <summary>
    /// Specifies the modes the execution context shall execute
    /// </summary>
    public enum ExecutionModes
    {
        /// <summary>
        /// Used by calls of the loaded target and used TPM as a thread pool
        /// </summary>
        IncomingUsedParkedThreadManager,


        /// <summary>
        /// Used by incoming calls of the loaded server and used DoEvents
        /// </summary>
        IncomingUsedDoEvents,


        /// <summary>
        /// Used by calls to a loaded target
        /// </summary>
        Outgoing,
        /// <summary>
        /// The callers' names of the default incoming mode: calls of the frame (Default, and the
        /// channel parameter calls) and of child DTMs through a channel (External) are incoming
        /// calls served with the parked thread manager.
        /// </summary>
        Default = IncomingUsedParkedThreadManager,
        External = IncomingUsedParkedThreadManager,
        UndefinedOrWhatever = IncomingUsedParkedThreadManager
    }
}
