using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
    /// <summary>
    /// Handles value resets of the min/max attributes. One of the DataObject is set, the min/max attribute needs to
    /// be set to its default value. 
    /// </summary>
    public class MinMaxResetIfModifiedDependency : ExtendedListeningDependencyBase
    {
        #region IDependency Members
        public override void PerformDbCChecks()
        {
            DbC.Require(this, Arguments.Length == 0, "MinMaxResetDependency does not require any arguments");
            // Only Numeric objects are accepted, since Min and Max are read and compared as
            // numeric values.
            DbC.Require(this, DataObject is Numeric, "MinMaxResetDependency can only be applied to Numeric derived objects");

            IAttribute min = (DataObject as Numeric).GetAttributeDataObject("Min");
            IAttribute max = (DataObject as Numeric).GetAttributeDataObject("Max");

            // Both limits must exist and be writable when the dependency is attached; Calculate
            // relies on this without rechecking.
            DbC.Require(this, min != null && min.Writable, "Min attribute has to be be present and writable");
            DbC.Require(this, max != null && max.Writable, "Max attribute has to be be present and writable");
        }

        public override void Calculate(object sender)
        {

            // if the DO value is set, and the constraints are not satisfied check and correct the 
            // attribute values of min/max
            if (((IDataObjectStateWritable)DataObject).IsSessionModified
                && ((IDataObjectStateWritable)DataObject).AreConstraintsSatisfied == false)
            {
                // Clamping applies only when the user cannot correct the value, because it is not
                // DA-writable or not applicable.
                if (((IDataObjectStateWritable)DataObject).IsDAWritable == false
                    || ((IDataObjectStateWritable)DataObject).IsNotApplicable == true)
                {
                    // possible because the Value attribute is set before the queued attributes
                    Numeric value = DataObject as Numeric;

                    IAttribute minAttribute = value.GetAttributeDataObject("Min");
                    IAttribute maxAttribute = value.GetAttributeDataObject("Max");

                    NumericType minValue = minAttribute.VariantValue as NumericType;
                    NumericType maxValue = maxAttribute.VariantValue as NumericType;
                    NumericType currentValue = DataObject.VariantValue as NumericType;

                    // Out-of-range values are clamped to the nearest limit, e.g. 12 with Min 0 and
                    // Max 10 becomes 10; a copy is assigned so the limit attribute's own value is
                    // not shared.
                    if (currentValue.CompareTo(minValue) < 0)
                    {
                        DataObject.VariantValue = minAttribute.CopyVariantValue;
                    }
                    else if (currentValue.CompareTo(maxValue) > 0)
                    {
                        DataObject.VariantValue = maxAttribute.CopyVariantValue;
                    }
                }
            }
        }
        #endregion
    }
}
