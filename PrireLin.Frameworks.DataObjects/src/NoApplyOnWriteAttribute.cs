/*
 * Decorator attribute that sets the NoApplyOnWrite flag on a data object. It first uses a
 * design-by-contract check to require that the object is a CommandDataObject.
 */
using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// This attribute prevents a CommandDataObject from being applied on ConfigurationDataObjects implicite
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class NoApplyOnWriteAttribute : DataObjectDecoratorAttributeBase
    {
        #region IDataObjectDecorator Members

        public override void ApplyToDataObject(IDataObjectBase dataObject)
        {
            // The check is an 'as' cast compared against null, so any subclass passes and a null
            // dataObject fails.
            DbC.Require(this, dataObject as PrireLin.Frameworks.DataObjects.CommandDataObject != null,
                  "This attribute can only be applied to CommandDataObjects (and subclasses)");

            (dataObject as IDataObjectFlagsWritable).NoApplyOnWrite = true;
        }

        #endregion
    }
}
