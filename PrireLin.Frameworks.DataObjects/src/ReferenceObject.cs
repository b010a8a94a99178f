/*
 * Makes GetVariantValue return the result of Clone on the stored value instead of the value
 * itself. UnclonedVariantValue bypasses this and returns whatever the base getter gives.
 */
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using DataObjects = PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

namespace PrireLin.Frameworks.DataObjects
{
    public abstract class ReferenceObject : PrireLin.Frameworks.DataObjects.Framework.SimpleDataObjectBase
    {
        protected internal override CoDIAValue GetVariantValue()
        {
            CoDIAValue v = base.GetVariantValue();
            return v.Clone() as CoDIAValue;
        }

        public CoDIAValue UnclonedVariantValue
        {
            get
            {
                return base.GetVariantValue();
            }
        }

        protected ReferenceObject()
        {
        }
    }
}
