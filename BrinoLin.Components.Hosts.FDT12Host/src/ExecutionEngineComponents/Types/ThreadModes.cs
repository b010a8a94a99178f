using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents;

namespace BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types
{
    /// <summary>
    /// Specifies all implementable thread modes
    /// </summary>
    public enum ThreadModes
    {
        /// <summary>
        /// Default execution in caller thread
        /// </summary>
        Default,


        /// <summary>
        /// Target executes in a dedicated GUI thread
        /// </summary>
        GUIThread,


        /// <summary>
        /// Target executes in a thread of the ThreadPool
        /// </summary>
        ThreadPool,
        /// <summary>
        /// No preference: the engine uses its default thread mode (see getAsynchronousMode).
        /// </summary>
        NoMatter = Default,
        /// <summary>
        /// A thread of its own for a long call (restoring persistent data): a thread of the pool.
        /// </summary>
        SeparateThread = ThreadPool
    }
}
