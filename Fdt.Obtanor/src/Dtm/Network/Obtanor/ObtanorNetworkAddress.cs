using System.Runtime.Serialization;
using Fdt.Datatypes;

namespace Fdt.Dtm.Network.Obtanor
{
    /// <summary>
    /// Obtanor Network Address datatype.
    /// </summary>
    [DataContract]
    public sealed class ObtanorNetworkAddress : FdtDatatype<ObtanorNetworkAddress>
    {

        /// <summary>
        /// Service Access Point.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte Api { get; set; }

        /// <summary>
        /// Port.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte Scl { get; set; }

        /// <summary>
        /// The MAC Address.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte[] NetworkMacAddress { get; set; }

        /// <summary>
        /// Empty constructor
        /// </summary>
        public ObtanorNetworkAddress() { }

        /// <summary>
        /// Constructor
        /// </summary>
        public ObtanorNetworkAddress( byte api, byte scl, byte[] networkMacAddress)
        {
            // The array is stored by reference, so later changes made by the caller show through
            // this object.
            Api = api;
            Scl = scl;
            // A null MAC array is accepted here even though the member is marked required for
            // serialization.
            NetworkMacAddress = networkMacAddress;
        }
    }
}
