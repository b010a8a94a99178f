/*
 * Describes a plain IP endpoint: a required address string and an optional port.
 */
using System.Runtime.Serialization;

namespace Fdt.Dtm.Network.Hart
{
    [DataContract]
    public class IpAddress : FdtDatatype<IpAddress>
    {
        [DataMember(IsRequired = true)]
        public string Address { get; set; }
        [DataMember(IsRequired = false)]
        public uint? Port { get; set; }

        /// <summary>
        /// Port is not set here and stays null.
        /// </summary>
        public IpAddress(string address)
        {
            this.Address = address;
        }
    }
}
