/*
 * Wraps an unsigned 32-bit integer. Deserialize lets the base's DeserializeInternal read the XML
 * and wraps the result in a new U32Value.
 */
using System;
using System.ComponentModel;
using System.Xml;
namespace BrinoLin.BasicDataTypes
{
	[Serializable()]
	public class U32Value : GenericNumericTypeBase<UInt32>
	{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!")]
    public U32Value() : base() {}

	  public U32Value(UInt32 value)
			:base(value)
		{
		}

		public override object Deserialize(XmlElement e)
		{
			return new U32Value(DeserializeInternal(e));
		}

		/// <summary>
		/// Built through the parameterless constructor, whose Obsolete attribute only warns.
		/// </summary>
		public static readonly U32Value DefaultInstance = new U32Value();
	}
}
