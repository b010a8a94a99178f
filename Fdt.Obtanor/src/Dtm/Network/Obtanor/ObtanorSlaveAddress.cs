using System.Runtime.Serialization;
using Fdt.Datatypes;

namespace Fdt.Dtm.Network.Obtanor
{
    /// <summary>
    /// OBTANOR slave address.
    /// </summary>
    [DataContract]
    public sealed class ObtanorSlaveAddress : FdtDatatype<ObtanorSlaveAddress>
    {
        /// <summary>
        /// Bus address of a slave.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte BusAddress { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ObtanorSlaveAddress(byte busAddress)
        {
            // There is no parameterless constructor; serialization through the data contract still
            // works, because it does not call constructors.
            BusAddress = busAddress;
        }
    }
}
