namespace PrireLin.Components.GUI.NativeControls.Design
{
	using System;
	using System.ComponentModel;
	using System.Globalization;

	/// <summary>
	/// Derives from ExpandableObjectConverter to return a blank string for the object.
	/// </summary>
	public class BlankExpandableObjectConverter : ExpandableObjectConverter 
	{
		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public BlankExpandableObjectConverter()
		{
		}

		/// <summary>
		/// Provides the ConvertTo function.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) 
		{
			// The property grid shows an empty string only when there is a context; other
			// conversions use the base behaviour.
			if (destinationType == typeof(string) && context != null) 
			{
				return string.Empty;
			} 
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
