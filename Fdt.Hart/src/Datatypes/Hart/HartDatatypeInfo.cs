using System.Runtime.Serialization;

namespace Fdt.Datatypes.Hart
{
    /// <summary>
    /// Contains the HART datatype
    /// </summary>
    [DataContract]
    public sealed class HartDatatypeInfo : FdtDatatype<HartDatatypeInfo>
    {
        /// <summary>
        /// Gets or sets the HART datatype
        /// </summary>
        [DataMember(IsRequired = true)]
        public HartDatatype Datatype { get; set; }
        /// <summary>
        /// Gets or sets the appropriate length in bytes
        /// </summary>
        [DataMember(IsRequired = true)]
		public uint ByteLength { get; set; }

        /// <summary>
        /// Gets or sets the enumeration containing setpoints
        /// </summary>
        [DataMember(IsRequired = false)]
        public EnumInfo Enumerator { get; set; }

        /// <summary>
        /// Parameterless constructor for deserialization; Datatype holds the enum default and
        /// ByteLength is 0.
        /// </summary>
        public HartDatatypeInfo()
        { }

        public HartDatatypeInfo(HartDatatype type, uint byteLength)
        {
            this.Datatype = type;
            this.ByteLength = byteLength;
        }

        /// <summary>
        /// Enumerator must be set exactly when Datatype is Enumerator; both mismatches are
        /// rejected.
        /// </summary>
        public override void Verify()
        {
            base.Verify();

            if (Datatype == HartDatatype.Enumerator && Enumerator == null)
            {
                throw new VerifyException("Property Datatype = Enumerator, but Enumerator property is null.");
            }

            if (Datatype != HartDatatype.Enumerator && Enumerator != null)
            {
                throw new VerifyException("Property Datatype != Enumerator, but Enumerator property is not null.");
            }
        }
    }
}
