using System.Runtime.Serialization;
using Fdt;

namespace Fdt.Dtm.IO.Hart
{
    /// <summary>
    /// Definition of HART command parameters.
    /// </summary>
    [DataContract]
    public abstract class CommandParameter : FdtDatatype<CommandParameter>
    {
        
    }
}
