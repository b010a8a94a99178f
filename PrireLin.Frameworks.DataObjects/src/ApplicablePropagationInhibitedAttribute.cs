#region Using Statements

using System;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.DataTypes;

#endregion

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// This class/attribute may be used to mark a Class or a Field so that the propagation of its applicable state is inhibited
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ApplicablePropagationInhibitedAttribute : DataObjectDecoratorAttributeBase
    {
        /// <summary>
        /// Initialize a newly created <see cref="ApplicablePropagationInhibitedAttribute"/> instance.
        /// </summary>
        public ApplicablePropagationInhibitedAttribute() : base() { }

        /// <summary>
        /// Sets only the propagation-inhibited flag on the object; its value and limits stay as
        /// they are.
        /// </summary>
        override public void ApplyToDataObject(IDataObjectBase dataObject)
        {
            ((IDataObjectFlagsWritable)dataObject).ApplicablePropagationInhibited = true;
        }
    }
}
