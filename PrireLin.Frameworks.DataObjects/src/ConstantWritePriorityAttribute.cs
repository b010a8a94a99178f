using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// Sets the write priority of a DataObject or a DataObjectTemplate to a given int.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ConstantWritePriorityAttribute : ConstantValueInitializerAttributeBase
    {
        #region Methods
        /// <summary>
        /// Creates the DataObjectDecoratorAttribute with a given value.
        /// </summary>
        /// <param name="value">Value that the write priority is set to.</param>
        public ConstantWritePriorityAttribute(int value)
            : base("WritePriority", new I32Value(value))
        {
        }
        #endregion
    }
}
