using System.Runtime.Serialization;

namespace Fdt.Datatypes.Obtanor
{
    /// <summary>
    /// Wrapper class for a field datatype of type ObtanorDatatype.
    /// </summary>
    [DataContract]
    public sealed class ObtanorDatatypeInfo : FdtDatatype<ObtanorDatatypeInfo>
    {
        /// <summary>
        /// Datatype of the variable.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ObtanorDatatype Datatype
        {
            // The enum underlying value is what orders the cases; Boolean is 0 and the rest count
            // up from it.
            get;
            set;
        }

        /// <summary>
        /// The exact length of the value in bytes.
        /// Always has to be a strictly positive number.
        /// </summary>
        [DataMember(IsRequired = true)]
        public uint ByteLength
        {
            // Documented as strictly positive, but 0 is accepted here and is also what the
            // parameterless constructor leaves.
            get;
            set;
        }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ObtanorDatatypeInfo()
        {
        }

        /// <summary>
        /// Datatype information of a field value of type ObtanorDatatypeInfo.
        /// </summary>
        /// <param name="datatype">The datatype of the field value.</param>
        /// <param name="byteLength">The length of the field value in bytes.</param>
        public ObtanorDatatypeInfo(ObtanorDatatype datatype, uint byteLength)
        {
            // No check that the length fits the datatype; a Boolean with length 4 is stored as
            // given.
            Datatype = datatype;
            ByteLength = byteLength;
        }
    }
}
