using System;
using System.Runtime;
using System.Runtime.Serialization;
using Fdt;
using Fdt.Datatypes;
using Fdt.Datatypes.Obtanor;

namespace Fdt.Dtm.IO.Obtanor
{
	/// <summary>
	/// This class holds some static info about a Dpv1 IO signal
	/// </summary>
	[DataContract]
	public class Dpv1IOSignalInfo : ProtocolIOSignalInfo
	{
		/// <summary>
		/// Data type information
		/// </summary>
		[DataMember(IsRequired = true)]
		public ObtanorDatatypeInfo DatatypeInfo { get; set;}

		/// <summary>
		/// APId to be used when accessing this signal via acyclic services
		/// </summary>
		[DataMember(IsRequired = true)]
		public byte Api { get; set;}

		/// <summary>
		/// Slot to be used when accessing this signal via acyclic services
		/// </summary>
		[DataMember(IsRequired = true)]
		public byte Slot { get; set; }

		/// <summary>
		/// Index to be used when accessing this signal via acyclic services
		/// </summary>
		[DataMember(IsRequired = true)]
		public byte Index { get; set; }

		/// <summary>
		/// [optional] If the signal only occupies a bit within the bytes, 
		/// the position of the bit must be provided - 0 is LSB of the first byte!
		/// </summary>
		[DataMember(IsRequired = false)]
		public uint BitPosition { get; set;}

		/// <summary>
		/// [optional] If the signal only occupies a bit within the bytes, 
		/// the length of the bits must be provided.
		/// </summary>
		[DataMember(IsRequired = false)]
		public uint BitLength { get; set;}

		/// <summary>
		/// Default constructor.
		/// </summary>
		public Dpv1IOSignalInfo()
		{
		}

		/// <summary>
		/// Convenience constructor.
		/// </summary>
		/// <param name="dataType">The data type information of the signal.</param>
		public Dpv1IOSignalInfo(ObtanorDatatypeInfo dataType)
		{
			DatatypeInfo = dataType;
		}

		#region overrides from ProtocolIOSignalInfo for mapping of the signal

		/// <summary>
		/// Maps the signal's fieldbus type and byte length to the controller data type that is used
		/// for signal mapping.
		/// </summary>
		protected override IECDatatype GetIECDatatype()
		{
			// DatatypeInfo is required, but a default-constructed instance leaves it null, so the
			// mapping fails loudly here rather than with a null reference further on.
			if(DatatypeInfo == null)
				throw new VerifyException("DatatypeInfo property is marked as required but is null!");

			switch(DatatypeInfo.Datatype)
			{
				case ObtanorDatatype.SignedInt:
					// The integer width is chosen by byte length rounded up to the next controller
					// type. For example, 3 bytes maps to DINT and any length other than 1 to 4,
					// including 0, maps to LINT.
					switch(DatatypeInfo.ByteLength)
					{
						case 1:
							return IECDatatype.SINT;
						case 2:
							return IECDatatype.INT;
						case 3:
						case 4:
							return IECDatatype.DINT;
						default:
							return IECDatatype.LINT;
					}

				case ObtanorDatatype.UnsignedInt:
					// The unsigned widths follow the same rounding as the signed case. For
					// example, 2 bytes maps to UINT and 5 or more maps to ULINT.
					switch(DatatypeInfo.ByteLength)
					{
						case 1:
							return IECDatatype.USINT;
						case 2:
							return IECDatatype.UINT;
						case 3:
						case 4:
							return IECDatatype.UDINT;
						default:
							return IECDatatype.ULINT;
					}

				// ByteLength is not checked for Float. The 8-byte case has its own Double entry
				// below.
				case ObtanorDatatype.Float:
					return IECDatatype.REAL;

				case ObtanorDatatype.VisibleStr:
					return IECDatatype.STRING;

				case ObtanorDatatype.OctetStr:
					return IECDatatype.BYTESTRING;

				case ObtanorDatatype.Time:
					return IECDatatype.TIME;

				case ObtanorDatatype.BitString:
					return IECDatatype.BITSTRING;

				case ObtanorDatatype.InflateOctetStr:
					return IECDatatype.WORDSTRING;

				case ObtanorDatatype.Double:
					return IECDatatype.LREAL;

				// A new fieldbus datatype needs a case here, or mapping that signal throws.
				default:
					throw new VerifyException("DatatypeInfo property can not be mapped to IEC datatype!");
			}
		}

		#endregion overrides from ProtocolIOSignalInfo for mapping of the signal
	}
}
