using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects;
using BrinoLin.Frameworks.BasicDataObjects.Framework; 

namespace BrinoLin.Frameworks.BasicDataObjects
{
	/// <summary>
	/// Implements an unsigned integer 32 bit data value
	/// </summary>
	public class U32DataObject : Numeric
	{
		/// <summary>
		/// Default contructor
		/// </summary>
		public U32DataObject()
		{
			// Current and default start as the same shared default instance; assigning Value or
			// Default replaces that reference instead of changing it.
			_value = U32Value.DefaultInstance;
			DefaultValue = U32Value.DefaultInstance;
		}

		/// <summary>
		/// Constructor for initialization
		/// </summary>
		/// <param name="value">The initial value</param>
		public U32DataObject(uint value)
		{
			_value = new U32Value(value);
			DefaultValue = U32Value.DefaultInstance;
		}

		/// <summary>
		/// Gets and sets the value as 32 bit unsigned integer
		/// </summary>
		public uint Value
		{
			// The cast to uint narrows whatever U32Value.Value yields; a stored value of another
			// type makes the as-cast null and this getter throws.
			get { return (VariantValue as U32Value).Value; }
			set { VariantValue = new U32Value(value); }
		}
		/// <summary>
		/// Gets and sets the default value as 32 bit unsigned integer
		/// </summary>
		public uint Default
		{
			get { return (DefaultValue as U32Value).Value; }
			set { DefaultValue = new U32Value(value); }
		}
	}
}
