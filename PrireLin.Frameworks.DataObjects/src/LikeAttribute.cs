using System;
using System.Reflection;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects
{
	/// <summary>
	/// Specifies that all field level attributes of the given type of the specified data object container should be used for the declared data object.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple=false)]
	public sealed class LikeAttribute : DataObjectDecoratorAttributeBase
	{
		private Type _type;
		private string _fieldName;

		public LikeAttribute( Type type)
		{
			_type = type;
			_fieldName = null;
		}

		public LikeAttribute( Type type, string fieldName)
		{
			_type = type;
			_fieldName = fieldName;
		}

		/// <summary>
		/// Performing the copying of the attributes of the specified data object container
		/// Note: The order of the resulting attributes depends on the order of the declarations, not on the order of the attribute list!
		/// </summary>
		/// <param name="dataObject">The dataObject to use for copying the attributes.</param>
		public override void ApplyToDataObject(IDataObjectBase dataObject)
		{
			DbC.Require( this, _type.IsSubclassOf( typeof( DataObjectContainerBase)), "Class to copy from does not inherit from DataObjectContainerBase");
			if ( _fieldName == null)
				_fieldName = ((IAttribute)dataObject).Tag;

			FieldInfo likeField = _type.GetField( _fieldName);
			DbC.Assert( this, likeField != null, "Field does not exist in specified class");
			object[] attributes = likeField.GetCustomAttributes( typeof( IDataObjectDecoratorAttribute), false);

			// Sorting uses the attributes' CompareTo, so LikeAttribute always returns -1 and other
			// attributes usually 0.
			System.Array.Sort( attributes);

			foreach( IDataObjectDecoratorAttribute attr in attributes)
			{
				// Only constraints may be copied; dependencies would reference arguments relative
				// to the other class.
				DbC.Assert( this, !( attr is ConstraintAndDependencyAttributeBase) || (attr is ConstraintAttribute), "Referenced field has a dependency - this is not allowed.");
				attr.ApplyToDataObject( dataObject);
			}
		}

		public override int CompareTo(object obj)
		{
			return -1;
		}
	}
}
