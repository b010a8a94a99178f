using System.Runtime.Serialization;

using Fdt.Datatypes;

namespace Fdt.Dtm.IO.Hart
{
    /// <summary>
    /// Definition of IOSignal reference parameter in HART commands.
    /// </summary>
    [DataContract]
    public class IOSignalRefParameter : CommandParameter
    {
        /// <summary>
        ///  Gets or sets the referenced IOSignal id
        /// </summary>
        [DataMember(IsRequired = true)]
        public string IOSignalId { get; set; }

        /// <summary>
        /// Parameterless constructor for deserialization; IOSignalId stays null.
        /// </summary>
        public IOSignalRefParameter()
        { }

        public IOSignalRefParameter (string ioSignalId)
        {
            IOSignalId = ioSignalId;
        }
    }
}
