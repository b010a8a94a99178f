// Stand-in for the FDT 2 core library: Fdt.Dtm.IO.ProtocolIOSignalInfo, the base of a protocol's
// description of an IO signal.
using System.Runtime.Serialization;
using Fdt.Datatypes;

namespace Fdt.Dtm.IO
{
    /// <summary>
    /// Protocol specific part of an IO signal; a protocol tells which IEC data type the signal
    /// maps to.
    /// </summary>
    [DataContract]
    public abstract class ProtocolIOSignalInfo : FdtDatatype<ProtocolIOSignalInfo>
    {
        public IECDatatype IECDatatype => GetIECDatatype();

        protected abstract IECDatatype GetIECDatatype();
    }
}
