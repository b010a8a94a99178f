using System;

using Fdt;
using Fdt.Datatypes;
using Fdt.Datatypes.Obtanor;

using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Fdt.Dtm.IO.Obtanor
{
    /// <summary>
    /// Class for description of an I/O signal information
    /// </summary>
    [DataContract]
    public class Dpv0IOSignalInfo : ProtocolIOSignalInfo
    {
        /// <summary>
        /// Datatype information
        /// </summary>
		[DataMember(IsRequired = true)]
		public ObtanorDatatypeInfo DatatypeInfo { get; set; }

        /// <summary>
        /// bit position information
        /// </summary>
		[DataMember(IsRequired = true)]
		public uint BitPosition { get; set; }

        /// <summary>
        /// bit length information
        /// </summary>
		[DataMember(IsRequired = true)]
		public uint BitLength { get; set; }
		
        /// <summary>
        /// Gets the IEC datatype
        /// </summary>
        /// <returns>IEC Datatype</returns>
        protected override IECDatatype GetIECDatatype()
        {
			// A missing DatatypeInfo is reported as a VerifyException rather than a
			// NullReferenceException, so callers see the required member named in the message.
			if ( DatatypeInfo == null )
				throw new VerifyException("DatatypeInfo property is marked as required but is null!");
			switch( DatatypeInfo.Datatype )
			{
				// Unsigned and Integer map by ByteLength; every other Obtanor type maps to one
				// fixed IEC type whatever its length.
				case ObtanorDatatype.Unsigned:
					switch ( DatatypeInfo.ByteLength )
					{
						case 1:
							return IECDatatype.Byte;
						case 2:
							return IECDatatype.Word;
						// A 3-byte value has no matching IEC type, so it widens to the 4-byte
						// DWord; for example ByteLength 3 gives DWord.
						case 3:
						case 4:
							return IECDatatype.DWord;

						// Any length other than 1 to 4, including 0 and lengths above 8, falls
						// through to LongWord.
						default:
							return IECDatatype.LongWord;
					}
				case ObtanorDatatype.Integer:
					switch ( DatatypeInfo.ByteLength )
					{
						case 1:
							return IECDatatype.ShortInt;
						case 2:
							return IECDatatype.Int;
						// A 3-byte signed value widens to DInt, as the unsigned case widens to
						// DWord.
						case 3:
						case 4:
							return IECDatatype.DInt;

						// Lengths 0 and above 4 land here, so an out-of-range length yields LInt
						// rather than an error.
						default:
							return IECDatatype.LInt;
					}
				case ObtanorDatatype.Float:
					return IECDatatype.Real;
				case ObtanorDatatype.Double:
					return IECDatatype.LReal;
				case ObtanorDatatype.VisibleString:
					return IECDatatype.String;
				case ObtanorDatatype.Date:
					return IECDatatype.Date;
				case ObtanorDatatype.UTCTimeWithDate:
					return IECDatatype.DateAndTime;
				case ObtanorDatatype.UTCTimeWithoutDate:
					return IECDatatype.TimeOfDay;
				case ObtanorDatatype.Time:
					return IECDatatype.Time;
				// Obtanor types without a case here cannot be expressed as an IEC type and fail
				// verification.
				default:
					throw new VerifyException("DatatypeInfo property can not be mapped to IEC datatype!");
			}
        }
		
        /// <summary>
        /// Create a new info object
        /// </summary>
		public Dpv0IOSignalInfo() : base()
		{}

        /// <summary>
        /// Create a new info object
        /// </summary>
        /// <param name="dataType">Datatype information</param>
		public Dpv0IOSignalInfo(ObtanorDatatypeInfo dataType) : this()
		{
			// No null check is made here; a null argument only fails later, when GetIECDatatype is
			// called.
			DatatypeInfo = dataType;
		}
    }
}
