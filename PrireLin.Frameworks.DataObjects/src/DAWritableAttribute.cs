/*
 * Marks a data object as freezable and sets its DA-writable and freeze-before-write flags from two
 * public fields. Both fields default to true and can be set as named attribute arguments.
 */
using System;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// This attribute specifies that the <see cref="IDataObject"/>
    /// is writable in online mode
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class,
                    AllowMultiple = false)]
    public sealed class DAWritableAttribute : DataObjectDecoratorAttributeBase
    {
        public bool Initial = true;
        public bool FreezeSessionBeforeWrite = true;

        public DAWritableAttribute()
        {
        }

        public DAWritableAttribute(bool initialValue)
        {
           Initial = initialValue;
        }

        #region IDataObjectDecorator Members

        public override void ApplyToDataObject(IDataObjectBase dataObject)
        {
            dataObject.IsFreezable = true;
            // IsFreezable is set whatever Initial holds, so DAWritable(false) still gives a
            // freezable object that is just not DA-writable.
            dataObject.IsDAWritable = Initial;

            dataObject.FreezeBeforeWrite = FreezeSessionBeforeWrite;
        }

        #endregion
    }
}
