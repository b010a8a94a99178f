/*
 * Carries a HART status as a serializable data contract. DeviceStatus must be present when the
 * contract is deserialized. CommandStatus and CommunicationStatus are optional and stay null when
 * absent.
 */
using System.Runtime.Serialization;

namespace Fdt.Communication.Hart
{
    [DataContract]
    public sealed class HartStatus : FdtDatatype<HartStatus>
    {
        [DataMember(IsRequired = true)]
        public int DeviceStatus { get; set; }

        [DataMember(IsRequired = false)]
        public int? CommandStatus { get; set; }

        [DataMember(IsRequired = false)]
        public int? CommunicationStatus { get; set; }

        public HartStatus()
        {
        }

        public HartStatus(int deviceStatus)
        {
            DeviceStatus = deviceStatus;
        }
    }
}
