using System;
using System.ComponentModel;
using System.Xml;
using BrinoLin.Infrastructure.DesignByContract;


namespace BrinoLin.BasicDataTypes
{
	/// <summary>
	/// CoDIA type encapsulating 32 bit IEEE 754 floating point values.
	/// </summary>
	[Serializable]
	public class FloatValue : GenericNumericTypeBase< float >
	{
		/// <summary>
		/// Built through the obsolete constructor, so the default holds 0f; the obsolete warning is
		/// not an error here, unlike RegexValue.
		/// </summary>
		public static readonly FloatValue DefaultInstance = new FloatValue();
		/// <summary>
		/// Parameterless constructor. Sets Value to <c>default(float)</c>.
		/// </summary>
		[ Obsolete( "Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!" ), EditorBrowsable( EditorBrowsableState.Never ) ]
		public FloatValue() :
			base()
		{
		}

		/// <summary>
		/// Sets <see cref="FloatValue.Value"/> to value.
		/// </summary>
		public FloatValue( float value ) :
			base( value )
		{
		}

		/// <summary>
		/// Writes the value as Base64 encoded bytes.
		/// </summary>
		/// <param name="e">Parent XmlElement Element.</param>
		public override void Serialize( XmlElement e )
		{
			// The raw IEEE bytes are stored instead of decimal text, so NaN, infinities and every
			// bit of precision survive a round trip. The byte order is the machine's native order.
			e.InnerText = Convert.ToBase64String( BitConverter.GetBytes( Value ) );
		}

		/// <summary>
		/// Reads the value from Base64 encoded bytes.
		/// </summary>
		/// <param name="e">Parent XmlElement Element.</param>
		public override object Deserialize( XmlElement e )
		{
			// Reads the first four bytes only; text shorter than four decoded bytes throws.
			return new FloatValue( BitConverter.ToSingle( Convert.FromBase64String( e.InnerText ), 0 ) );
		}
	}

}
