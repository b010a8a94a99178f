/*
 * Abstract base for data object exceptions; it adds no state to ApplicationModuleException and
 * only passes each constructor's arguments to the base.
 */
using System;
using System.Runtime.Serialization;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Remoting;
using BrinoLin.Infrastructure.Text;

namespace BrinoLin.Infrastructure.Exceptions.ApplicationModule {
	[Serializable]
	public abstract class DataObjectException : ApplicationModuleException {
		protected DataObjectException() {}

		protected DataObjectException(String message) : base(message) {}

		protected DataObjectException(String message, Exception innerException)
			: base(message, innerException) {}

		/// <summary>
		/// Deserialization constructor, so that derived Serializable exceptions can be rebuilt from
		/// SerializationInfo.
		/// </summary>
		protected DataObjectException(SerializationInfo info, StreamingContext context) : base(info, context) {}
	}
}
