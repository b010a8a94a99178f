using System;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals
{
	/// <summary>
	/// Contains all internal signals, which are not exported to BrinoLin processor.
	/// </summary>
	public sealed class HostInternalSignal : AsyncHostSignal
	{
		/// <summary>
		/// Creates new instance of HostInternalSignal class.
		/// </summary>
		/// <param name="signalName">Name of the signal.</param>
		/// <param name="signalInterface">Interface which signal represents..</param>
		internal HostInternalSignal(String signalName, Type signalInterface)
			: base(signalName, signalInterface, null)
		{
			// nothing to do here
		}

		/// <summary>
		/// The Internal type is one of the two types for which mapSignal turns response signals
		/// into ContinueSequenceExecution.
		/// </summary>
		public override HostSignalType GetSignalType()
		{
			return HostSignalType.Internal;
		}
	}
}
