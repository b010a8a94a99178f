// Stand-in for the FDT 2 core library: Fdt.BusCategory, a protocol as a DTM uses it.
using System;
using System.Runtime.Serialization;

namespace Fdt
{
    /// <summary>
    /// Names a bus protocol (id and name) and how a DTM stands to it.
    /// </summary>
    [DataContract]
    public class BusCategory
    {
        [DataMember(IsRequired = true)]
        public Guid ProtocolId { get; set; }

        [DataMember(IsRequired = true)]
        public string ProtocolName { get; set; }

        [DataMember(IsRequired = true)]
        public CategoryType Category { get; set; }

        public BusCategory(Guid protocolId, string protocolName, CategoryType category)
        {
            this.ProtocolId = protocolId;
            this.ProtocolName = protocolName;
            this.Category = category;
        }

        /// <summary>
        /// Whether the DTM needs the protocol to reach its device or offers it to child DTMs.
        /// </summary>
        [DataContract]
        public enum CategoryType
        {
            [EnumMember] Required,
            [EnumMember] Provided
        }
    }
}
