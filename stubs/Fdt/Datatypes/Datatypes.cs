// Stand-in for the FDT 2 core library: the general data types of Fdt.Datatypes that the protocol
// libraries refer to (IECDatatype, EnumInfo, EnumEntry, Document).
using System.Runtime.Serialization;

namespace Fdt.Datatypes
{
    /// <summary>
    /// The IEC 61131 data type an IO signal maps to. The protocol libraries name some types in two
    /// spellings; both stand for one value.
    /// </summary>
    public enum IECDatatype
    {
        Byte,
        Word,
        DWord,
        LongWord,
        ShortInt,
        Int,
        DInt,
        LInt,
        USINT,
        UINT,
        UDINT,
        ULINT,
        Real,
        LReal,
        String,
        BYTESTRING,
        BITSTRING,
        WORDSTRING,
        Date,
        Time,
        TimeOfDay,
        DateAndTime,

        SINT = ShortInt,
        INT = Int,
        DINT = DInt,
        LINT = LInt,
        REAL = Real,
        Float = Real,
        LREAL = LReal,
        STRING = String,
        TIME = Time
    }

    /// <summary>
    /// An enumeration of set points, as a data type can carry it.
    /// </summary>
    [DataContract]
    public class EnumInfo
    {
    }

    /// <summary>
    /// One entry of an enumeration.
    /// </summary>
    [DataContract]
    public class EnumEntry
    {
    }

    /// <summary>
    /// A reference to a document, such as a device description.
    /// </summary>
    [DataContract]
    public class Document
    {
    }
}
