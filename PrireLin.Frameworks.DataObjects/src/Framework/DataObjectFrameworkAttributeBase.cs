using System;

namespace PrireLin.Frameworks.DataObjects.Framework
{
	#region DataObjectFrameworkAttributeBase
	/// <summary>
	/// Base class of all data object framework attributes. Attributes are ordered by CompareTo.
	/// </summary>
	public abstract class DataObjectFrameworkAttributeBase : Attribute, IComparable
	{
		#region Constructors
		protected DataObjectFrameworkAttributeBase()
		{
		}
		#endregion

		// Methods
		public virtual int CompareTo( object obj)
		{
			return 0;
		}

		public override bool Equals( object obj)
		{
			// Equality needs both the Attribute equality and an ordering result of zero.
			if( base.Equals( obj))
				return CompareTo( obj) == 0;

			return false;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
	#endregion DataObjectFrameworkAttributeBase

	#region DataObjectDecoratorAttributeBase
	/// <summary>
	/// Base class of attributes that are applied to a data object.
	/// </summary>
	public abstract class DataObjectDecoratorAttributeBase : DataObjectFrameworkAttributeBase, IDataObjectDecoratorAttribute
	{
		#region Constructors
		protected DataObjectDecoratorAttributeBase()
		{
		}
		#endregion

		// Methods
		public abstract void ApplyToDataObject( IDataObjectBase dataObject);
	}
	#endregion DataObjectDecoratorAttributeBase
}
