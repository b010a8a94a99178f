//////////////////////////////////////////////////////////////////////////////
// CLASS NAME:	    I8DataObject
//
// DESCRIPTION:     Provides a signed 1 byte integer data element
//              
//////////////////////////////////////////////////////////////////////////////
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Frameworks.BasicDataObjects
{
	/// <summary>
	/// Signed 8-bit wrapper. The default constructor and the value constructor both use
	/// I8Value.DefaultInstance as the reset default.
	/// </summary>
	public class I8DataObject : Numeric
	{

		/// <summary>
		/// Constructor for a "default-initialized" I8Value
		/// </summary>
		public I8DataObject() : base()
		{
            _value = I8Value.DefaultInstance;
            DefaultValue = I8Value.DefaultInstance;
		}

		/// <summary>
		/// Constructor for an I8Value
		/// </summary>
		public I8DataObject(System.SByte value) : base()
		{
			_value = new I8Value(value);
            DefaultValue = I8Value.DefaultInstance;
		}

		/// <summary>
		/// Value
		/// </summary>
		public System.SByte Value
		{
			get
			{
				// Fails with NullReferenceException if VariantValue was replaced by a value that
				// is not an I8Value.
				return (VariantValue as I8Value).Value;
			}
			set
			{
				VariantValue = new I8Value(value);
			}
		}

		/// <summary>
		/// Default
		/// </summary>
		public System.SByte Default
		{
			get
			{
                return (DefaultValue as I8Value).Value;
			}
			set
			{
				DefaultValue = new I8Value(value);
			}
		}
	}
}
