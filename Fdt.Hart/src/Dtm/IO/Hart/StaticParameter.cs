using System.Runtime.Serialization;
using Fdt.Datatypes;


namespace Fdt.Dtm.IO.Hart
{
    /// <summary>
    /// Definition of static parameter in HART commands.
    /// </summary>
    [DataContract]
    public class StaticParameter : CommandParameter
    {
        /// <summary>
        /// Gets or sets the byte length
        /// </summary>
        [DataMember(IsRequired = true)]
        public uint ByteLength { get; set; }

        /// <summary>
        /// Gets or sets the parameter value byte array
        /// </summary>
        [DataMember(IsRequired = false)]
        public byte[] Bytes { get; set; }

        /// <summary>
        /// Parameterless constructor for deserialization; ByteLength is 0 and Bytes is null.
        /// </summary>
        public StaticParameter()
        { }

        /// <summary>
        /// Bytes is not allocated here, and nothing ties its length to ByteLength.
        /// </summary>
        public StaticParameter (uint byteLength)
        {
            this.ByteLength = byteLength;
        }
    }
}
