using System;

namespace BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents
{
    /// <summary>
    /// Flags to specify the execution interruption reason
    /// </summary>
    [Flags]
    internal enum ExecutionInterruptionReason
    {
        /// <summary>
        /// Start execution property set the default on
        /// </summary>
        Executing = 0x00000000,


        /// <summary>
        /// Execution successfully finished
        /// </summary>
        Finished = 0x00000001,


        /// <summary>
        /// Execution has stopped by a nested synchronous call
        /// </summary>
        SynchronousNestedCall = 0x00000002,


        /// <summary>
        /// Call execution was interrupted by a fatal error
        /// </summary>
        FatalError = 0x00000004
    }
}
