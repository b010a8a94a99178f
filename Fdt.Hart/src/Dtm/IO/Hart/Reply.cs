using System.Runtime.Serialization;
using Fdt.Datatypes;
using Fdt;

namespace Fdt.Dtm.IO.Hart
{
    /// <summary>
    /// Definition of HART reply type. 
    /// </summary>
    [DataContract]
    [KnownType(typeof(IOSignalRefParameter))]
    [KnownType(typeof(StaticParameter))]
    public class Reply : FdtDatatype<Reply>
    {
        /// <summary>
        /// Gets or sets a list of the reply parameters
        /// </summary>
        [DataMember(IsRequired = true)]
        public FdtList<CommandParameter> Parameters { get; set; }

        /// <summary>
        /// Gets or sets a list of additional response codes. 
        /// The default response codes defined in the properties of the corresponding Command
        /// apply, unless overwritten in this property.
        /// </summary>
        [DataMember(IsRequired = false)]
        public FdtList<EnumEntry> ResponseCodes { get; set; }

        /// <summary>
        /// Parameterless constructor for deserialization; Parameters stays null even though it is
        /// required.
        /// </summary>
        public Reply()
        { }

        /// <summary>
        /// Creates Reply instance
        /// </summary>
        /// <param name="parameters"></param>
        public Reply(FdtList<CommandParameter> parameters)
        {
            // The list is stored by reference, not copied.
            this.Parameters = parameters;
        }
    }
}
