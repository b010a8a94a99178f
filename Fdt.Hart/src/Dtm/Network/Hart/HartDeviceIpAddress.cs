/*
 * Describes a HART device reached over IP. It adds a host string, an optional port and an IP
 * version to the base HART address. Its text form puts the IP endpoint first and the base address
 * for the chosen mode after it in angle brackets.
 */
using System.Runtime.Serialization;

namespace Fdt.Dtm.Network.Hart
{
    [DataContract]
    public sealed class HartDeviceIpAddress : HartDeviceAddress
    {
        [DataMember(IsRequired = true)]
        public string Address { get; set; }
        [DataMember(IsRequired = false)]
        public uint? Port { get; set; }

        [DataMember(IsRequired = true)]
        public IpVersion IpProtocolVersion { get; set; }


        /// <summary>
        /// Port is not a parameter, so it stays null until it is set, and the text form then has no
        /// port.
        /// </summary>
        public HartDeviceIpAddress(string address,
                                   string shortTag,
                                   string longTag,
                                   int shortAddress,
                                   AddressingModeSelection addressingMode,
                                   Communication.Hart.HartLongAddress longAddress,
                                   IpVersion ipProtocolVersion) : base(shortAddress, shortTag, longTag, addressingMode, longAddress)
        {
            this.Address = address;
            this.IpProtocolVersion = ipProtocolVersion;
        }

        /// <summary>
        /// With Address "gw", Port 20004, ShortAddress mode and short address 3, this returns
        /// "gw:20004 &lt;3&gt; " with a trailing space. A null Address gives an empty prefix, as in
        /// " &lt;3&gt; ".
        /// </summary>
        protected override string TransformDeviceAddress()
        {
            string transformedAddress;
            string addressPart = (this.Address == null) ? "" : this.Address;

            if (this.Port != null)
            {
                transformedAddress = addressPart + ":" + Port.ToString();
            }
            else
            {
                transformedAddress = addressPart;
            }

            transformedAddress += " <" + base.TransformDeviceAddress() + "> ";

            return transformedAddress;
        }

        /// <summary>
        /// The base checks run first, so a missing tag or long address is reported before a missing
        /// Address.
        /// </summary>
        public override void Verify()
        {
            base.Verify();

            if (Address == null)
            {
                throw new VerifyException("Address Property is required, but is null");
            }
        }

        [DataContract]
        public enum IpVersion
        {
            [EnumMember] IPv4,
            [EnumMember] IPv6
        }
    }
}
