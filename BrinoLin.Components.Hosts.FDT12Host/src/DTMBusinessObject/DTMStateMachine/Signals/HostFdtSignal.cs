using System;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals
{
    /// <summary>
    /// Signal type for fdt signals 
    /// </summary>
    public sealed class HostFdtSignal : AsyncHostSignal
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="signalName"></param>
        /// <param name="signalInterface"></param>
        /// <param name="methodArgumentsTypes"></param>
        internal HostFdtSignal(string signalName, Type signalInterface, Type[] methodArgumentsTypes)
            : base(signalName, signalInterface, methodArgumentsTypes)
        {
        }

        /// <summary>A signal whose method argument types are not declared.</summary>
        internal HostFdtSignal(string signalName, Type signalInterface)
            : this(signalName, signalInterface, null)
        {
        }

        /// <summary>
        /// Returns type of the signal
        /// </summary>
        /// <returns></returns>
        public override HostSignalType GetSignalType()
        {
            // Signals are told apart by this type, not by interface or name, so a new signal class
            // must return its own category here.
            return HostSignalType.FDT;
        }
    }

    /// <summary>
    /// Signal type for codia signals
    /// </summary>
    internal sealed class HostCoDIASignal : AsyncHostSignal
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="signalName"></param>
        /// <param name="signalInterface"></param>
        /// <param name="methodArgumentsTypes"></param>
        internal HostCoDIASignal(string signalName, Type signalInterface, Type[] methodArgumentsTypes)
            : base(signalName, signalInterface, methodArgumentsTypes)
        {
        }

        /// <summary>A signal whose method argument types are not declared.</summary>
        internal HostCoDIASignal(string signalName, Type signalInterface)
            : this(signalName, signalInterface, null)
        {
        }

        /// <summary>
        /// Returns type of the signal
        /// </summary>
        /// <returns></returns>
        public override HostSignalType GetSignalType()
        {
            // CoDIA signals are internal to the host, unlike FDT signals which are public.
            return HostSignalType.CoDIA;
        }
    }
}
