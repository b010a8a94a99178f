using System.Runtime.Serialization;
using Fdt.Datatypes;
using Fdt;

namespace Fdt.Dtm.IO.Hart
{
    /// <summary>
    /// Definition of HART command.
    /// </summary>
    [DataContract]
    public class Command : FdtDatatype<Command>
    {
        /// <summary>
        /// Gets or sets the command number
        /// </summary>
        [DataMember(IsRequired = true)]
        public uint CommandNumber { get; set; }

        /// <summary>
        /// Gets or sets the request info
        /// </summary>
        [DataMember(IsRequired = false)]
        public Request Request { get; set; }

        /// <summary>
        /// Gets or sets the reply info
        /// </summary>
        [DataMember(IsRequired = false)]
        public Reply Reply { get; set; }

        /// <summary>
        /// Gets or sets the response code info
        /// </summary>
        [DataMember(IsRequired = false)]
        public FdtList<EnumEntry> ResponseCodes { get; set; }

        /// <summary>
        /// Parameterless constructor for deserialization; CommandNumber stays 0.
        /// </summary>
        public Command()
        { }

        /// <summary>
        /// Request, Reply and ResponseCodes stay null until set.
        /// </summary>
        public Command(uint commandNumber)
        {
            this.CommandNumber = commandNumber;
        }
    }
}
