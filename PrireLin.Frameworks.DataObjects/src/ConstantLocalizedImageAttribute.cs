/*
 * Attributes that give a data object class or field a localized image as its default value. Each
 * constructor builds a LocalizedImageValue from a namespace and an id, plus an optional uuid and
 * an optional meta info string, and hands it to its base class. The Constant variant derives from
 * the constant default initializer base and the Dynamic variant from the dynamic one.
 * AllowMultiple is false, so a target can carry at most one instance of each attribute type.
 */
using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
 
namespace PrireLin.Frameworks.DataObjects
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ConstantLocalizedImageDefaultAttribute : ConstantDefaultInitializerAttributeBase
    {
        public ConstantLocalizedImageDefaultAttribute(String ns, String id)
            : base(new LocalizedImageValue(ns, id))
        {
        }

        public ConstantLocalizedImageDefaultAttribute(String ns, String id, String uuid)
            : base(new LocalizedImageValue(ns, id, uuid))
        {
        }
    
        public ConstantLocalizedImageDefaultAttribute(String ns, String id, String uuid, String metaInfo)
            : base(new LocalizedImageValue(ns, id, uuid, metaInfo))
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class DynamicLocalizedImageDefaultAttribute : DynamicDefaultInitializerAttributeBase
    {
        public DynamicLocalizedImageDefaultAttribute(String ns, String id)
            : base(new LocalizedImageValue(ns, id))
        {
        }

        public DynamicLocalizedImageDefaultAttribute(String ns, String id, String uuid)
            : base(new LocalizedImageValue(ns, id, uuid))
        {
        }

        public DynamicLocalizedImageDefaultAttribute(String ns, String id, String uuid, String metaInfo)
            : base(new LocalizedImageValue(ns, id, uuid, metaInfo))
        {
        }
    }
}
