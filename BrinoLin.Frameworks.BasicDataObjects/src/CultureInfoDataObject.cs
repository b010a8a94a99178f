/*
 * Wraps a CultureInfo in a data object whose stored value is a CultureInfoValue: reads unwrap
 * VariantValue or DefaultValue, writes replace them with a new CultureInfoValue. Both constructors
 * start the default at CultureInfoValue.DefaultInstance.
 */
using System.Globalization;

using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Frameworks.BasicDataObjects
{
	/// <summary>
	/// CultureInfoDataObject
	/// </summary>
	public class CultureInfoDataObject : BasicDataObjects.Framework.SimpleBasicDataObjectBase
	{
		public CultureInfoDataObject()
		{
			_value = CultureInfoValue.DefaultInstance;
			DefaultValue = CultureInfoValue.DefaultInstance;
		}
		public CultureInfoDataObject(int lcid)		
		{
			_value = new CultureInfoValue(lcid);
			DefaultValue = CultureInfoValue.DefaultInstance;
		}

		public CultureInfo Value
		{
			get { return (VariantValue as CultureInfoValue).Value; }
			set { VariantValue = new CultureInfoValue(value); }
		}

		public int LCID
		{
			get { return Value.LCID; }
			// Setting LCID builds a new CultureInfo and routes it through the Value setter, so it
			// ends up replacing VariantValue just as a direct Value write does.
			set { Value = new CultureInfo(value); }
		}

		public CultureInfo Default
		{
			get { return (DefaultValue as CultureInfoValue).Value; }
			set { DefaultValue = new CultureInfoValue(value); }
		}

	}
}
