/*
 * Decorator that switches on online persistence for a data object, provided that object is not a
 * record.
 */
using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects;


namespace PrireLin.Frameworks.DataObjects
{
	/// <summary>
	/// this specifies the values to be stored permanently on the device
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class OnlinePersistentAttribute : DataObjectDecoratorAttributeBase
	{
		public override void ApplyToDataObject(IDataObjectBase dataObject)
		{
			// The cast assumes dataObject implements IDataObjectParent, and the precondition
			// rejects records.
			DbC.Require(this, !((IDataObjectParent)dataObject).IsRecord, "Records are not persistent (Record members are!)");
			((IDataObjectStateWritable)dataObject).IncludeInOnlinePersistence = true;
		}
	}
}
