using System;
using System.ComponentModel;

namespace BrinoLin.BasicDataTypes
{
	/// <summary>
	/// Represents a signed 8-bit integer value.
	/// </summary>
	[Serializable]
	public class I8Value : GenericNumericTypeBase<sbyte>
	{
		#region Static Attributes
		/// <summary>
		/// A default instance of this class.
		/// </summary>
		public static readonly I8Value DefaultInstance = new I8Value();
		#endregion

		/// <summary>
		/// Still public so that DefaultInstance can be built. The attributes only hide it from
		/// editors and warn callers.
		/// </summary>
		[Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public I8Value()
		{
		}

		public I8Value(sbyte value)
			: base(value)
		{
		}

		#region Public Member Functions

		/// <summary>
		/// Deserializes this data type from a given XML element.
		/// </summary>
		/// <param name="e">the XML element to read from</param>
		/// <returns>the deserialized value</returns>
		public override object Deserialize(System.Xml.XmlElement e)
		{
			// Returns a new instance and leaves this one unchanged, so the shared DefaultInstance
			// can serve as the deserializer.
			return new I8Value(DeserializeInternal(e));
		}
		#endregion
	}
}
