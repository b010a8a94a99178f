/*
 * Decorator attribute for a class or field that, when applied to a data object, sets its
 * InstantiateInSession flag to false.
 */
using System;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
	[AttributeUsage( AttributeTargets.Class | AttributeTargets.Field, AllowMultiple=false )]
	public class MasterOnlyDataObjectAttribute
		: DataObjectDecoratorAttributeBase
	{
		public override void ApplyToDataObject(IDataObjectBase dataObject)
		{
			dataObject.InstantiateInSession = false;
		}
	} // class
}
