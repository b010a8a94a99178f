//////////////////////////////////////////////////////////////////////////////
// CLASS NAME:	    DateTimeDataObject
//
// DESCRIPTION:     Provides a date/time storage
//              
//////////////////////////////////////////////////////////////////////////////
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Frameworks.BasicDataObjects
{
	/// <summary>
	/// A given start value does not become the default. SetDefault reverts to
	/// DateTimeValue.DefaultInstance unless Default is assigned.
	/// </summary>
	public class DateTimeDataObject : SimpleBasicDataObjectBase
	{

		/// <summary>
		/// Constructor for a "default-initialized" DateTimeValue
		/// </summary>
		public DateTimeDataObject() : base()
		{
            _value = DateTimeValue.DefaultInstance;
            DefaultValue = DateTimeValue.DefaultInstance;
		}

		/// <summary>
		/// Constructor for an DateTimeValue
		/// </summary>
        public DateTimeDataObject(System.DateTime value)
            : base()
		{
			_value = new DateTimeValue(value);
            DefaultValue = DateTimeValue.DefaultInstance;
		}

		/// <summary>
		/// Value
		/// </summary>
		public System.DateTime Value
		{
			get
			{
				// Fails with NullReferenceException if VariantValue holds anything other than a
				// DateTimeValue.
				return (VariantValue as DateTimeValue).Value;
			}
			set
			{
				VariantValue = new DateTimeValue(value);
			}
		}

		/// <summary>
		/// Default
		/// </summary>
		public System.DateTime Default
		{
			get
			{
                return (DefaultValue as DateTimeValue).Value;
			}
			set
			{
				DefaultValue = new DateTimeValue(value);
			}
		}
	}
}
