/*
 * Decorator attribute that casts the data object to IDataObjectStateWritable and sets
 * RevertToLastAppliedValue; the explicit cast throws InvalidCastException otherwise.
 */
using System;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
	[AttributeUsage( AttributeTargets.Class | AttributeTargets.Field, AllowMultiple=false )]
	public sealed class RevertToLastAppliedValueAttribute
		: DataObjectDecoratorAttributeBase
	{
		public override void ApplyToDataObject(IDataObjectBase dataObject)
		{
			((IDataObjectStateWritable)dataObject).RevertToLastAppliedValue = true;
		}
	} // class
}
