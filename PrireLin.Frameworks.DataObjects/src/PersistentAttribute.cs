/*
 * Marks a data object for inclusion in persistence. Applying it to a record breaks a DbC
 * precondition, because per its message only record members are persistent, not records
 * themselves.
 */
using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class, AllowMultiple = false)]
    public sealed class PersistentAttribute : DataObjectDecoratorAttributeBase
    {
        #region IDataObjectDecorator Members
        public override void ApplyToDataObject(PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase dataObject)
        {
            DbC.Require(this, !dataObject.IsRecord, "Records are not persistent (Record members are!)");
            dataObject.IncludeInPersistence = true;
        }

        #endregion
    }
}
