using System;
using System.Collections;
using System.ComponentModel;
using System.Text.RegularExpressions;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;

namespace PrireLin.DataTypes
{
	/// <summary>
	/// The basic CoDIA type for Regular Expression Values.
	/// </summary>
	[Serializable]
	public class RegexValue : CoDIAValue, IRegexValue
	{
		/// <summary>
		/// The default value: <see cref="RegexValue"/>(".*", RegexOptions.Singleline)
		/// </summary>
		static readonly Regex DefaultValue = new Regex(".*", RegexOptions.Singleline);
		/// <summary>
		/// Shared default built on a single-line pattern that matches any text; every caller gets
		/// this same instance, so it is never rebuilt per request.
		/// </summary>
		public static readonly RegexValue DefaultInstance = new RegexValue(DefaultValue);
		/// <summary>
		/// The encapsutlated <see cref="System.Text.RegularExpressions.Regex"/>.
		/// </summary>
		private readonly Regex _value;
		
		/// <summary>
		/// Parameterless constructor. Sets <see cref="Value"/> to <see cref="DefaultValue"/>.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Never ), Obsolete( "Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!", true )]
		public RegexValue() :
			base()
		{
			_value = DefaultValue;
		}

		/// <summary>
		/// Sets <see cref="Value"/> to <c>value</c>.
		/// </summary>
		/// <param name="value"><see cref="System.Text.RegularExpressions.Regex"/></param>
		public RegexValue( Regex value ) :
			base()
		{
			// A null Regex is rejected here, so Value is never null for an instance built through
			// this constructor.
			DbC.RequireParameterNotNull( this, value );
			_value = value;
		}

		/// <summary>
		/// Sets <see cref="Value"/> to <c>new Regex( value )</c>.
		/// </summary>
		/// <param name="value"><see cref="System.Text.RegularExpressions.Regex"/></param>
		public RegexValue( string value ) :
			base()
		{
			DbC.RequireParameterNotNull( this, value );
			// The pattern is compiled with no options; an invalid pattern throws from the Regex
			// constructor and no instance is created.
			_value = new Regex( value );
		}

		/// <summary>
		/// Sets <see cref="Value"/> to <c>new Regex( value, options )</c>.
		/// </summary>
		/// <param name="value"><see cref="System.Text.RegularExpressions.Regex"/></param>
		public RegexValue( string value, RegexOptions options ) :
			base()
		{
			DbC.RequireParameterNotNull( this, value );
			_value = new Regex( value, options );
		}

		/// <summary>
		/// The encapsulated <see cref="System.Text.RegularExpressions.Regex"/>
		/// </summary>
		public Regex Value
		{
			get
			{
				return _value;
			}
		}

		/// <summary>
		/// Gets additional data to be hashed.
		/// </summary>
		/// <param name="customHashFields">The <see cref="System.Collections.ArrayList"/> containing additional data.</param>
		protected override void OnGetHashData( ArrayList customHashFields )
		{
			// Only the pattern text and options feed the hash, so two separately built regexes
			// with equal pattern and options hash the same.
			customHashFields.Add( _value.ToString() );
			customHashFields.Add( _value.Options );
		}

		/// <summary>
		/// Clones the object.
		/// </summary>
		/// <returns>A clone of this object.</returns>
		public override object Clone()
		{
			// Rebuilt from pattern and options rather than sharing the Regex, matching exactly the
			// data that OnGetHashData uses.
			return new RegexValue( _value.ToString(), _value.Options );
		}

		/// <summary>
		/// <see cref="Value"/>
		/// </summary>
		public override object BoxedValue
		{
			get
			{
				return Value;
			}
		}
	}
}
