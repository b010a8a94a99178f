/*
 * Defines an exception for a failed attempt to remove a child DTM, with constructors that mirror
 * the add-failure exception and forward everything to TopologyEventsException.
 */
using System;
using System.Runtime.Serialization;

namespace BrinoLin.Services.Extension.Fdt.Topology.TopologyEventsService {

	[Serializable]
	public class CannotRemoveDtmException : TopologyEventsException {

		private const string ExceptionMessage = "Child DTM cannot be removed.";


		public CannotRemoveDtmException()
			: base(ExceptionMessage) { }

		public CannotRemoveDtmException(Exception innerException)
			: base(ExceptionMessage, innerException) { }

		public CannotRemoveDtmException(string message)
			: base(message) { }

		public CannotRemoveDtmException(string message, Exception innerException)
			: base(message, innerException) { }

		/// <summary>
		/// Deserialization constructor, used when a serialized instance is rebuilt from
		/// SerializationInfo.
		/// </summary>
		protected CannotRemoveDtmException(SerializationInfo info, StreamingContext context)
			: base(info, context) { }

	}

}
