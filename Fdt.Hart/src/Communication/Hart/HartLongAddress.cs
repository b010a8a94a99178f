using System.Runtime.Serialization;

namespace Fdt.Communication.Hart
{
    /// <summary>
    /// HART Long Address
    /// </summary>
    [DataContract]
    public sealed class HartLongAddress : FdtDatatype<HartLongAddress>
    {
        /// <summary>
        /// Gets or sets LongAddressBits8716
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte Address1 { get; set; }

        /// <summary>
        /// Gets or sets LongAddressBits158
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte Address2 { get; set; }

        /// <summary>
        /// Gets or sets LongAddressBits2316
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte Address3 { get; set; }

        /// <summary>
        /// Gets or sets LongAddressBits3124
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte Address4 { get; set; }

        /// <summary>
        /// Gets or sets LongAddressBits382
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte Address5 { get; set; }

        public HartLongAddress()
        { }

        public HartLongAddress(byte address1,
                               byte address2,
                               byte address3,
                               byte address4,
                               byte address5)
        {
            this.Address1 = address1;
            this.Address2 = address2;
            this.Address3 = address3;
            this.Address4 = address4;
            this.Address5 = address5;
        }
    }
}
