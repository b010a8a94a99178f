using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

using Fdt.Dtm.Network.Obtanor;

namespace Fdt.Communication.Obtanor
{
    /// <summary>
    /// class for open of a communication with a Obtanor DP/V0 device
    /// </summary>
    [DataContract]
    public class Dpv0ConnectRequest : ConnectRequest
    {
        /// <summary>
        /// Protocol id
        /// </summary>
        [DataMember(IsRequired=true)]
        public override Guid ProtocolId
        {
            // The id is fixed per protocol, so the getter ignores instance state and every
            // instance reports the same Guid.
            get { return Fdt.Obtanor.ObtanorDpv0Info.ProtocolId; }
        }

        /// <summary>
        /// Bus address of the Device
        /// </summary>
		[DataMember(IsRequired = true)]
        public ObtanorDeviceAddress BusAddress { get; set; }

        /// <summary>
        /// Create a new <see cref="Dpv0ConnectRequest"/> instance
        /// </summary>
		public Dpv0ConnectRequest() : base()
		{}

        /// <summary>
        /// Create a new <see cref="Dpv0ConnectRequest"/> instance
        /// </summary>
        /// <param name="systemTag">DTM system tag</param>
        /// <param name="busAddress">Device bus address</param>
		public Dpv0ConnectRequest(Guid systemTag, ObtanorDeviceAddress busAddress) : this()
		{
			// DtmSystemTag is inherited from ConnectRequest and identifies the requesting DTM.
			DtmSystemTag = systemTag;
            // BusAddress is a required member, so a request serialized with a null address fails
            // on the receiving side.
            BusAddress = busAddress;
		}
    }
}
