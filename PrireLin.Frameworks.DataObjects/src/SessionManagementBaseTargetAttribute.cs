/*
 * Initializer that sets a "SessionManagementTarget" constant to a reference built from the given
 * path, for non-record data objects only.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;


namespace PrireLin.Frameworks.DataObjects
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class SessionManagementBaseTargetAttribute : ConstantValueInitializerAttributeBase
	{
		public SessionManagementBaseTargetAttribute(string path)
			: base(
				"SessionManagementTarget",
                new DataObjectReferenceValue(path))
		{
		}

		public override void ApplyToDataObject(IDataObjectBase dataObject)
		{
			// The precondition runs before the base applies the value, so a record is rejected
			// before it is initialized.
			DbC.Require(this, !((IDataObjectParent)dataObject).IsRecord, "SessionManagementBaseTargetAttribute cannot be used with records");

			base.ApplyToDataObject(dataObject);
		}
	}
}
