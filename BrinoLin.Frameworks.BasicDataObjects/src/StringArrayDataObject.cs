//////////////////////////////////////////////////////////////////////////////
// CLASS NAME:	    StringArrayDataObject
//
// DESCRIPTION:     Provides an array of strings storage
//              
//////////////////////////////////////////////////////////////////////////////
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Frameworks.BasicDataObjects
{
	/// <summary>
	/// The initial array passed in is not used as the default. Resets go to
	/// StringArrayValue.DefaultInstance.
	/// </summary>
	public class StringArrayDataObject : SimpleBasicDataObjectBase
	{

		/// <summary>
		/// Constructor for a "default-initialized" StringArrayValue
		/// </summary>
		public StringArrayDataObject() : base()
		{
            _value = StringArrayValue.DefaultInstance;
            DefaultValue = StringArrayValue.DefaultInstance;
		}

		/// <summary>
		/// Constructor for an StringArrayValue
		/// </summary>
		public StringArrayDataObject(System.String[] value) : base()
		{
			_value = new StringArrayValue(value);
            DefaultValue = StringArrayValue.DefaultInstance;
		}

		/// <summary>
		/// Value
		/// </summary>
		public System.String[] Value
		{
			get
			{
				// Returns the array from the value object, and a new array is stored only through
				// the setter.
				return (VariantValue as StringArrayValue).Value;
			}
			set
			{
				VariantValue = new StringArrayValue(value);
			}
		}

		/// <summary>
		/// Default
		/// </summary>
		public System.String[] Default
		{
			get
			{
                return (DefaultValue as StringArrayValue).Value;
			}
			set
			{
				DefaultValue = new StringArrayValue(value);
			}
		}
	}
}
