using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects;
using BrinoLin.Frameworks.BasicDataObjects.Framework; 

namespace BrinoLin.Frameworks.BasicDataObjects
{
	/// <summary>
	/// This class implements a single unsigned integer 8 bit data value
	/// </summary>
	public class U8DataObject : Numeric
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public U8DataObject()
		{
			// Current and default start as the same shared default instance; assigning Value or
			// Default replaces that reference instead of changing it.
			_value = U8Value.DefaultInstance;
			DefaultValue = U8Value.DefaultInstance;
		}

		/// <summary>
		/// Contructor for initialization
		/// </summary>
		/// <param name="value">The initial value</param>
		public U8DataObject(byte value)
		{
			_value = new U8Value(value);
			DefaultValue = U8Value.DefaultInstance;
		}

		/// <summary>
		/// Gets and sets the value as 8 bit unsigned integer
		/// </summary>
		public byte Value
		{
			// The cast to byte narrows whatever U8Value.Value yields; a stored value of another
			// type makes the as-cast null and this getter throws.
			get { return (VariantValue as U8Value).Value; }
			set { VariantValue = new U8Value(value); }
		}
		/// <summary>
		/// Gets and sets the default value as 8 bit unsigned integer
		/// </summary>
		public byte Default
		{
			get { return (DefaultValue as U8Value).Value; }
			set { DefaultValue = new U8Value(value); }
		}
	}
}
