using System;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals
{
	/// <summary>
	/// Represents signal in passed from BrinoLin processor to Shell process.
	/// </summary>
	internal class HostManagerSignal : HostSignal
	{
		/// <summary>
		/// Signal for success execution of sequence, which can emit instance of associatedSignal.
		/// </summary>
		private ExecutionSucceededSignal _ExecutionSucceededSignal = null;
		/// <summary>
		/// Signal for failed commnuication execution of sequence, which can emit instance of associatedSignal.
		/// </summary>
		private ExecutionFailedSignal _ExecutionFailedSignal = null;

		/// <summary>
		/// Creates new instance of HostManagerSignal class.
		/// </summary>
		/// <param name="signalName">Name of the signal.</param>
		/// <param name="signalInterface">Interface which signal represents..</param>
		/// <param name="methodArgumentsTypes">Types of the hosted function arguments.</param>
		internal HostManagerSignal(String signalName, Type signalInterface, Type[] methodArgumentsTypes)
			: base(signalName, signalInterface, methodArgumentsTypes)
		{ // create secondary signals.
			// The secondary signals are created once for each instance and return to it through
			// the Succeeded and Failed properties, so state machines can react to the result of
			// this signal's sequence.
			_ExecutionFailedSignal = new ExecutionFailedSignal("Failed", this);
			_ExecutionSucceededSignal = new ExecutionSucceededSignal("Succeeded", this);
		}

		/// <summary>
		/// Reference to the signal for success execution of sequence, which can emit instance of associatedSignal.
		/// </summary>
		public ExecutionSucceededSignal Succeeded
		{
			get { return _ExecutionSucceededSignal; }
		}

		/// <summary>
		/// Reference to the signal for failed execution of sequence, which can emit instance of associatedSignal.
		/// </summary>
		public ExecutionFailedSignal Failed
		{
			get { return _ExecutionFailedSignal; }
		}

		public override HostSignalType GetSignalType()
		{
			// Managers signals are not among the types that mapSignal converts into sequence
			// continuations.
			return HostSignalType.Managers;
		}
	}
}
