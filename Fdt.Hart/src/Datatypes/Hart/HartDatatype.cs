using System.Runtime.Serialization;

namespace Fdt.Datatypes.Hart
{
	/// <summary>
	/// HART data types
	/// </summary>
	[DataContract]
	public enum HartDatatype
	{
		/// <summary>
		/// HART data type "Float"
		/// </summary>
		[EnumMember]
		Float = 0,

		/// <summary>
		/// HART data type "Double"
		/// </summary>
		[EnumMember]
		Double,

		/// <summary>
		/// HART data type "Int"
		/// </summary>
		[EnumMember]
		Int,

		/// <summary>
		/// HART data type "Unsigned"
		/// </summary>
		[EnumMember]
		Unsigned,

		/// <summary>
		/// HART data type "Index"
		/// </summary>
		[EnumMember]
		Index,

		/// <summary>
		/// HART data type "Date"
		/// </summary>
		[EnumMember]
		Date,

		/// <summary>
		/// HART data type "Time"
		/// </summary>
		[EnumMember]
		Time,

		/// <summary>
		/// HART data type "DateAndTime"
		/// </summary>
		[EnumMember]
		DateAndTime,

		/// <summary>
		/// HART data type "Duration"
		/// </summary>
		[EnumMember]
		Duration,

		/// <summary>
		/// HART data type "BitString"
		/// </summary>
		[EnumMember]
		BitString,

		/// <summary>
		/// HART data type "Ascii"
		/// </summary>
		[EnumMember]
		Ascii,

		/// <summary>
		/// HART data type "PackedAscii"
		/// </summary>
		[EnumMember]
		PackedAscii,

		/// <summary>
		/// HART data type "Password"
		/// </summary>
		[EnumMember]
		Password,

		/// <summary>
		/// HART data type "Enumerator"
		/// </summary>
		[EnumMember]
		Enumerator
	}
}
