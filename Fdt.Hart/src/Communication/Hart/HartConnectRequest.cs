using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Fdt.Communication.Hart
{
    using Dtm.Network.Hart;

    /// <summary>
    /// Communication request for connecting a device with the Communication Server.
    /// </summary>
    [DataContract]
    [KnownType(typeof(Dtm.Network.Hart.HartDeviceIpAddress))]
    [KnownType(typeof(Dtm.Network.Hart.HartDeviceWirelessAddress))]
    public sealed class HartConnectRequest : ConnectRequest
    {
        /// <summary>
        /// Gets or sets a unique identifier of the requested protocol
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid BusProtocolId { get; set; }

        /// <summary>
        /// Returns the stored protocol id, e.g. the required protocol
        /// </summary>
        /// <returns>protocol identifier</returns>
        public override Guid ProtocolId
        {
            get { return this.BusProtocolId; }
        }

        /// <summary>
        /// Gets or sets the device address
        /// </summary>
        [DataMember(IsRequired = true)]
        public HartDeviceAddress Address { get; set; }

        /// <summary>
        /// Number of preamble characters.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int? PreambleCount { get; set; }

        /// <summary>
        /// If true configures the Communication Server as Primary Master.
        /// Otherwise configures the Communication Server as Secondary Master.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool? PrimaryMaster { get; set; }

        public HartConnectRequest()
        { }
        /// <summary>
        /// Creates instance of Hart connect request
        /// </summary>
        /// <param name="busProtocolId">BusProtocolId</param>
        /// <param name="dtmSystemTag"> dtm system tag, e.g. UniqueIdIndex</param>
        /// <param name="address">device address</param>
        public HartConnectRequest(Guid busProtocolId, Guid dtmSystemTag, HartDeviceAddress address)
        {
            this.BusProtocolId = busProtocolId;
            this.DtmSystemTag = dtmSystemTag;
            this.Address = address;
        }
    }
}
