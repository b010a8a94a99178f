#region

using System.Runtime.Serialization;

#endregion

namespace Fdt.Datatypes.Obtanor
{
    /// <summary>
    /// Represents a enumeration of possible datatypes of a field within a message of protocol Obtanor PA, Obtanor DP and Fiber.
    /// </summary>
    [DataContract]
    public enum ObtanorDatatype
    {
        /// <summary>
        /// Boolean representation; A logical expression leading to the evaluation 'true' or 'false'.
        /// </summary>
        [EnumMember]
        Boolean = 0,

        /// <summary>
        /// Numeric integer value.
        /// </summary>
        [EnumMember]
        Integer,

        /// <summary>
        /// Numeric unsigned integer value (only positive).
        /// </summary>
        [EnumMember]
        Unsigned,

        /// <summary>
        /// Numeric floating point value.
        /// </summary>
        [EnumMember]
        Float,

        /// <summary>
        /// Double value.
        /// </summary>
        [EnumMember]
        Double,

        /// <summary>
        /// A string of ASCII characters usually used for names.
        /// </summary>
        [EnumMember]
        VisibleString,

        /// <summary>
        /// An ASCII character string based on the assigned bit patterns.
        /// </summary>
        [EnumMember]
        OctetString,

        /// <summary>
        /// Date (DATE_AND_TIME, without the time).
        /// </summary>
        [EnumMember]
        Date,

        /// <summary>
        /// Time (DATE_AND_TIME, without the date).
        /// </summary>
        [EnumMember]
        Time,

        /// <summary>
        /// Information belonging to Time and Date to form a valid time specification.
        /// 1993-03-26T16:34:49.1754860000Z
        /// </summary>
        [EnumMember]
        DateAndTime,

        /// <summary>
        /// Time difference (offset from UTC).
        /// </summary>
        [EnumMember]
        TimeDifference,

        /// <summary>
        /// Bit string (named so by the DP/V1 IO signal mapping).
        /// </summary>
        [EnumMember]
        BitString,

        /// <summary>
        /// Octet string inflated to words (named so by the DP/V1 IO signal mapping).
        /// </summary>
        [EnumMember]
        InflateOctetStr,

        /// <summary>
        /// UTC time without the date (named so by the DP/V0 IO signal mapping, which maps it to
        /// time of day).
        /// </summary>
        [EnumMember]
        UTCTimeWithoutDate,

        // Other names of the members above, as the DP/V0 and DP/V1 IO signal mappings use them.
        SignedInt = Integer,
        UnsignedInt = Unsigned,
        VisibleStr = VisibleString,
        OctetStr = OctetString,
        UTCTimeWithDate = DateAndTime
    }
}
