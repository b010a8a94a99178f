/*
 * Defines an exception for a failed attempt to add a child DTM; every constructor passes its
 * message and inner exception unchanged to the TopologyEventsException base.
 */
using System;
using System.Runtime.Serialization;

namespace BrinoLin.Services.Extension.Fdt.Topology.TopologyEventsService {

	[Serializable]
	public class CannotAddDtmException : TopologyEventsException {

		private const string ExceptionMessage = "Child DTM cannot be added.";


		public CannotAddDtmException()
			: base(ExceptionMessage) { }

		/// <summary>
		/// Wraps the underlying cause but keeps the fixed default message.
		/// </summary>
		public CannotAddDtmException(Exception innerException)
			: base(ExceptionMessage, innerException) { }

		public CannotAddDtmException(string message)
			: base(message) { }

		public CannotAddDtmException(string message, Exception innerException)
			: base(message, innerException) { }

		protected CannotAddDtmException(SerializationInfo info, StreamingContext context)
			: base(info, context) { }

	}

}
