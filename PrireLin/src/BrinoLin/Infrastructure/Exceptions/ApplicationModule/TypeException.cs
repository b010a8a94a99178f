/*
 * Concrete exception derived from DataObjectException; every constructor forwards to the matching
 * base constructor and adds no state.
 */
using System;
using System.Runtime.Serialization;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Remoting;
using BrinoLin.Infrastructure.Text;

namespace BrinoLin.Infrastructure.Exceptions.ApplicationModule {
	[Serializable]
	public class TypeException : DataObjectException {
		public TypeException() {}

		public TypeException(String message) : base(message) {}

		public TypeException(String message, Exception innerException)
			: base(message, innerException) {}

		/// <summary>
		/// Used by runtime serialization to restore the exception from SerializationInfo.
		/// </summary>
		protected TypeException(SerializationInfo info, StreamingContext context) : base(info, context) {}
	}
}
