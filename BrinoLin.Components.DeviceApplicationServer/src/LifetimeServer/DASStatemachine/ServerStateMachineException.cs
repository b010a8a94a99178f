/*
 * Defines a state-machine exception derived from ApplicationServerException, with each constructor
 * passing its arguments unchanged to the base constructor.
 */
using System;


using BrinoLin.Infrastructure.Exceptions;
using System.Runtime.Serialization;

namespace BrinoLin.Components.DeviceApplicationServer.LifetimeServer.DASStatemachine
{
	[Serializable]
	public class ServerStateMachineException : ApplicationServerException
	{
		public ServerStateMachineException() {}
		public ServerStateMachineException(string message) : base(message) {}
		public ServerStateMachineException(string message, Exception innerException) : base(message, innerException) {}
		/// <summary>
		/// Pairs with the Serializable attribute so instances can be rebuilt from serialized data.
		/// </summary>
		protected ServerStateMachineException(SerializationInfo info, StreamingContext context) : base(info, context) {}
	}
}
