using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// Sets the default value of a DataObject to a given <see cref="CoDIA.BasicDataTypes.ByteArrayValue" />.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class DynamicByteArrayDefaultAttribute : DynamicDefaultInitializerAttributeBase
    {
        #region Methods
        /// <summary>
        /// Creates the DataObjectDecoratorAttribute with a given value.
        /// </summary>
        /// <param name="value">Value that the default value is set to.</param>
        public DynamicByteArrayDefaultAttribute(params byte[] value)
            : base(new ByteArrayValue(value, false))
        {
        }
        #endregion
    }
}
