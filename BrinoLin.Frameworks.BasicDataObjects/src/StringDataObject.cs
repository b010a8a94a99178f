/*
 * Stores a string as StringValue in a data object. Value and Default unwrap and rewrap it, both
 * constructors start the default at StringValue.DefaultInstance, and Length reads the current
 * string.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Frameworks.BasicDataObjects
{
	/// <summary>
	/// StringDataObject.
	/// </summary>
	public class StringDataObject : BasicDataObjects.Framework.SimpleBasicDataObjectBase
	{
		public StringDataObject()
		{
			_value = StringValue.DefaultInstance;
			DefaultValue = StringValue.DefaultInstance;
		}
		public StringDataObject(string value)		
		{
			_value = new StringValue(value);
			DefaultValue = StringValue.DefaultInstance;
		}

		public string Value
		{
			get { return (VariantValue as StringValue).Value; }
			set { VariantValue = new StringValue(value); }
		}

		public string Default
		{
			get { return ((DefaultValue) as StringValue).Value; }
			set { DefaultValue = new StringValue(value); }
		}

		/// <summary>
		/// Goes through Value, so each call reads the current VariantValue rather than a cached
		/// length.
		/// </summary>
		public int Length
		{
			get { return Value.Length; }
		}
		
	}
}
