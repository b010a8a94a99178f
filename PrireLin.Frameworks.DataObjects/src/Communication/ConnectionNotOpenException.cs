using System;
using System.Runtime.Serialization;

namespace PrireLin.Frameworks.DataObjects.Communication {
    /// <summary>
    /// A device request of the data object communication found no open connection (no server or no
    /// connection handle), so nothing was sent.
    /// </summary>
    [Serializable()]
    public class ConnectionNotOpenException : DataObjectCommunicationException {
        public ConnectionNotOpenException() : base("The connection to the device is not open.") { }
        public ConnectionNotOpenException(string msg) : base(msg) { }
        public ConnectionNotOpenException(string msg, Exception inner) : base(msg, inner) { }
        protected ConnectionNotOpenException(
            SerializationInfo si, StreamingContext sc)
            : base(si, sc) {
        }
    }
}
