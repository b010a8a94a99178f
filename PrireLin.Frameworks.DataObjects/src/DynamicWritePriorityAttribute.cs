using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// Sets the write priority of a DataObject to a given int.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class DynamicWritePriorityAttribute : DynamicValueInitializerAttributeBase
    {
        #region Methods
        /// <summary>
        /// Creates the DataObjectDecoratorAttribute with a given value.
        /// </summary>
        /// <param name="value">Value that the write priority is set to.</param>
        public DynamicWritePriorityAttribute(int value)
            : base("WritePriority", new I32Value(value))
        {
        }
        #endregion
    }
}
