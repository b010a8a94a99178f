/*
 * Wraps a single byte as a serializable numeric value whose XML reading goes through the base
 * class.
 */
using System;
using System.ComponentModel;
using System.Xml;


namespace BrinoLin.BasicDataTypes
{

	[Serializable]
	public class U8Value : GenericNumericTypeBase<byte>
	{
		[Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public U8Value()
		{
		}

		public U8Value(byte value)
			: base(value)
		{
		}

		public override object Deserialize(XmlElement e)
		{
			// Builds a new instance from the byte that DeserializeInternal reads out of the
			// element.
			return new U8Value(DeserializeInternal(e));
		}

		public static readonly U8Value DefaultInstance = new U8Value();
	}
}
