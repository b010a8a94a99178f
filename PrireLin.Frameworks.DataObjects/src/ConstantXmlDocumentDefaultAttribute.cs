/*
 * Attribute for a class or field, at most one per target, that supplies a constant default XML
 * document value built from the given string.
 */
using System;

using BrinoLin.BasicDataTypes;

using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ConstantXmlDocumentDefaultAttribute : ConstantDefaultInitializerAttributeBase
    {
        public ConstantXmlDocumentDefaultAttribute(string value)
            : base(new XmlDocumentValue(value))
        {

        }

    }
}
