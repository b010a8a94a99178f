/*
 * Serializable communication exception for freezable session objects used with explicit data
 * object communication; the parameterless constructor supplies that fixed message, while the
 * others take the caller's message and optional inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace PrireLin.Frameworks.DataObjects.Communication {
    [Serializable()]
    public class CommunicationSessionObjectIsFreezableException : DataObjectCommunicationException {
        public CommunicationSessionObjectIsFreezableException()
            : base("Freezable session objects cannot be used with explicit data object communication") { }
        public CommunicationSessionObjectIsFreezableException(string msg) : base(msg) { }
        public CommunicationSessionObjectIsFreezableException(string msg, Exception inner) : base(msg, inner) { }
        /// <summary>
        /// Serialization constructor that hands the stored data straight to the base class so the
        /// exception can be rebuilt after crossing a serialization boundary.
        /// </summary>
        protected CommunicationSessionObjectIsFreezableException(
            SerializationInfo si, StreamingContext sc)
            : base(si, sc) {
        }
    }
}
