using System.Runtime.Serialization;
using Fdt.Configuration.Management;

namespace Fdt.Dtm.Obtanor
{
    /// <summary>
    /// Abstract base for the two scan result kinds. The contract name and namespace are fixed so
    /// serialized data stays readable across builds. IsReference is not set: the serializer refuses
    /// it together with required members.
    /// </summary>
    [DataContract(Name = "ObtanorBaseScanInfo", Namespace = "urn:FDT/ObtanorSpecificDatatypes/1-1")]
    public abstract class ObtanorBaseScanInfo : ScanInfo
    {
        /// <summary>
        /// Hardware revision
        /// </summary>
        [DataMember(IsRequired = true)]
        public string HardwareRevision
        {
            get;
            set;
        }

        /// <summary>
        /// Software revision
        /// </summary>
        [DataMember(IsRequired = true)]
        public string SoftwareRevision
        {
            get;
            set;
        }

        /// <summary>
        /// Each subclass returns its own label and value pairs for display. A new list is built on
        /// every call, so callers may change it freely.
        /// </summary>
        internal abstract FdtList<DeviceScanValue> ProtocolSpecificProperties();
    }
}
