/*
 * Describes a WirelessHART device address. It adds only an optional network ID and keeps the base
 * text form and checks.
 */
using System.Runtime.Serialization;

namespace Fdt.Dtm.Network.Hart
{
    [DataContract]
    public sealed class HartDeviceWirelessAddress : HartDeviceAddress
    {
        [DataMember(IsRequired = false)]
        public ushort? NetworkID { get; set; }

        /// <summary>
        /// NetworkID is not set here and stays null until it is assigned.
        /// </summary>
        public HartDeviceWirelessAddress(string shortTag,
                                         string longTag,
                                         int shortAddress,
                                         AddressingModeSelection addressingMode,
                                         Communication.Hart.HartLongAddress longAddress) : base(shortAddress, shortTag, longTag, addressingMode, longAddress)
        { }
    }
}
