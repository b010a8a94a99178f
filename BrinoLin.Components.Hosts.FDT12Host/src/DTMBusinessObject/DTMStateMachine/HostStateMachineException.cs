/*
 * Defines an exception for host state machine errors that derives from HostException, with each
 * constructor passing its arguments unchanged to the matching base constructor.
 */
namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine {
	using System;
	using System.Runtime.Serialization;
	
	using BrinoLin.Infrastructure.Exceptions;
	
	[Serializable()]
	public class HostStateMachineException : HostException {
		public HostStateMachineException() : base() {
		}

		public HostStateMachineException(string message) : base(message) {
		}

		public HostStateMachineException(string message,Exception innerException) : base(message,innerException) {}

		/// <summary>
		/// Lets serialization rebuild the exception from SerializationInfo, matching the
		/// Serializable attribute above.
		/// </summary>
		protected HostStateMachineException(SerializationInfo info,StreamingContext context) : base(info,context){}
	}
}
