using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// Sets the default value of a DataObject or a DataObjectTemplate to a given <see cref="CoDIA.BasicDataTypes.ByteArrayValue"/>.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ConstantByteArrayDefaultAttribute : PrireLin.Frameworks.DataObjects.Framework.ConstantDefaultInitializerAttributeBase
    {
        #region Methods
        /// <summary>
        /// Creates the DataObjectDecoratorAttribute with a given value.
        /// </summary>
        /// <param name="value">Value that the default value is set to.</param>
        public ConstantByteArrayDefaultAttribute(params byte[] value)
            : base(new ByteArrayValue(value, false))
        {
        }
        #endregion
    }
}
