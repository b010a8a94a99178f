using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Fdt.Communication.Hart
{
    using Dtm.Network.Hart;

    /// <summary>
    /// Response to a successful or unsuccessful “connect to device” request.
    /// </summary>
    [DataContract]
    [KnownType(typeof(Dtm.Network.Hart.HartDeviceIpAddress))]
    [KnownType(typeof(Dtm.Network.Hart.HartDeviceWirelessAddress))]
    public sealed class HartConnectResponse : ConnectResponse
    {
        /// <summary>
        /// configured number of preambles between message
        /// </summary>
        [DataMember(IsRequired = true)]
        public int PreambleCount { get; set; }

        /// <summary>
        /// true if the Communication Server configured as Primary Master
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrimaryMaster { get; set; }

        /// <summary>
        /// The device address consists of: - ShortAddress - ShortTag - LongTag - AddressingMode - indicates current addressing mode of the device - LongAddress
        /// </summary>
        [DataMember(IsRequired = true)]
        public HartDeviceAddress Address { get; set; }

        public HartConnectResponse()
        { }

        /// <summary>
        /// Creates HartConnectResponse instance.
        /// </summary>
        /// <param name="communicationRef">Unique string identifying the request</param>
        /// <param name="preambleCount">Number of configured preamble bytes</param>
        /// <param name="primaryMaster">If true the Communication Server has acted as a primary master</param>
        /// <param name="address">Current device address</param>
        public HartConnectResponse (Guid communicationRef, int preambleCount, bool primaryMaster, HartDeviceAddress address)
        {
            this.CommunicationReference = communicationRef;
            this.PreambleCount = preambleCount;
            this.PrimaryMaster = primaryMaster;
            this.Address = address;
        }
    }

}
