/*
 * Attributes for a class or field, at most one each per target, that supply dynamic default
 * values. One holds an XML document built from a string; the other holds a double wrapped in a
 * DoubleValue.
 */
using System;

using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.ProtocolSpecific.Obtanor;

namespace PrireLin.Frameworks.DataObjects
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class DynamicXmlDocumentDefaultAttribute : DynamicDefaultInitializerAttributeBase
    {
        public DynamicXmlDocumentDefaultAttribute(string value)
            : base(new PrireLin.DataTypes.XmlDocumentValue(value))
        {
        }
    }


    /// <summary>
    /// Counterpart of ConstantDoubleDefaultAttribute that differs only in its base class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class DynamicDoubleDefaultAttribute : DynamicDefaultInitializerAttributeBase
    {
        public DynamicDoubleDefaultAttribute(double value) : base(new DoubleValue(value)) { }
    }

}
