using System.Runtime.Serialization;
using Fdt.Datatypes;
using Fdt;

namespace Fdt.Dtm.IO.Hart
{
    /// <summary>
    /// Definition of HART request.
    /// </summary>
    [DataContract]
    [KnownType(typeof(IOSignalRefParameter))]
    [KnownType(typeof(StaticParameter))]
    public class Request : FdtDatatype<Request>
    {
        /// <summary>
        /// Gets or sets a list of the request parameters
        /// </summary>
        [DataMember(IsRequired = true)]
        public FdtList<CommandParameter> Parameters { get; set; }

        /// <summary>
        /// Parameterless constructor for deserialization; Parameters stays null even though it is
        /// required.
        /// </summary>
        public Request()
        { }

        public Request(FdtList<CommandParameter> parameters)
        {
            this.Parameters = parameters;
        }
    }
}
