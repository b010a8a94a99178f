/*
 * Serializable communication exception for an object that is not a device parameter; its
 * parameterless constructor passes no message of its own.
 */
using System;
using System.Runtime.Serialization;

namespace PrireLin.Frameworks.DataObjects.Communication {
    [Serializable()]
    public class ObjectIsNoDeviceParameterException : DataObjectCommunicationException {
        public ObjectIsNoDeviceParameterException() : base() { }
        public ObjectIsNoDeviceParameterException(string msg) : base(msg) { }
        public ObjectIsNoDeviceParameterException(string msg, Exception inner) : base(msg, inner) { }
        /// <summary>
        /// Serialization constructor that forwards the stored data to the base class when the
        /// exception is rebuilt.
        /// </summary>
        protected ObjectIsNoDeviceParameterException(
            SerializationInfo si, StreamingContext sc)
            : base(si, sc) {
        }
    }
}
