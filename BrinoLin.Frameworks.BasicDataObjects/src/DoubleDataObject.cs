/*
 * Numeric data object storing a double as DoubleValue. Value and Default unwrap and rewrap it, and
 * both constructors start the default at DoubleValue.DefaultInstance.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Frameworks.BasicDataObjects
{
	/// <summary>
	/// DoubleDataObject.
	/// </summary>
	public class DoubleDataObject : Numeric
	{
		public DoubleDataObject()
		{
			_value = DoubleValue.DefaultInstance;
			DefaultValue = DoubleValue.DefaultInstance;
		}
		/// <summary>
		/// Sets the field directly. Only the current value differs from the parameterless
		/// constructor.
		/// </summary>
		public DoubleDataObject(double value)		
		{
			_value = new DoubleValue(value);
			DefaultValue = DoubleValue.DefaultInstance;
		}

		public double Value
		{
			get { return (VariantValue as DoubleValue).Value; }
			set { VariantValue = new DoubleValue(value); }
		}

		public double Default
		{
			get { return ((DefaultValue) as DoubleValue).Value; }
			set { DefaultValue = new DoubleValue(value); }
		}
	}

}
