using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects;
using BrinoLin.Frameworks.BasicDataObjects.Framework; 

namespace BrinoLin.Frameworks.BasicDataObjects
{
	/// <summary>
	/// This class implements a single 32 bit floating point data object
	/// </summary>
	public class FloatDataObject : Numeric
	{
		/// <summary>
		/// Constructs a FloatDataObject with default value of 0.0
		/// </summary>
		public FloatDataObject()
		{
			// The current and the default value share the one cached default instance; setters
			// always replace it with a new value rather than changing it.
			_value = FloatValue.DefaultInstance;
			DefaultValue = FloatValue.DefaultInstance;
		}

		/// <summary>
		/// Constructs a FloatDataObject with an initial value
		/// </summary>
		/// <param name="value">The initial value</param>
		public FloatDataObject(float value)
		{
			_value = new FloatValue(value);
			DefaultValue = FloatValue.DefaultInstance;
		}

		/// <summary>
		/// Gets and sets the value as 32 bit floating point value
		/// </summary>
		public float Value
		{
			// A value of another type stored through VariantValue makes the cast yield null, and
			// reading Value then throws.
			get { return (VariantValue as FloatValue).Value; }
			set { VariantValue = new FloatValue(value); }
		}
		/// <summary>
		/// Gets and sets the default value as 32 bit floating point value
		/// </summary>
		public float Default
		{
			// The default constructor sets DefaultValue to a FloatValue, so this cast holds until
			// a value of another type is assigned through DefaultValue.
			get { return (DefaultValue as FloatValue).Value; }
			set { DefaultValue = new FloatValue(value); }
		}
	}
}
