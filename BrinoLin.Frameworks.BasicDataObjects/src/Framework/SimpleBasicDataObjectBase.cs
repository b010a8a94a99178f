/*
 * Stores a data object's value in one protected field and routes writes through a type check and
 * change notification. VariantValue requires the new value to have the same runtime type as the
 * stored one, then compares old and new with Equals to pick the notification reason.
 * InitialVariantValue writes the field with no check and no notification.
 */
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using System;

namespace BrinoLin.Frameworks.BasicDataObjects.Framework
{
    /// <summary>
    /// This class just simply implements a value
    /// </summary>
    public abstract class SimpleBasicDataObjectBase : BasicDataObjectBase
    {
        #region Value handling

        /// <summary>
        /// Derived constructors must set this before any VariantValue write, because the setter
        /// calls _value.GetType().
        /// </summary>
        protected BrinoLin.BasicDataTypes.CoDIAValue _value;

        public override BrinoLin.BasicDataTypes.CoDIAValue VariantValue
        {
            get {
                return _value;
            }
            set {
                LogTrace.Method.Enter(this, "VariantValue_set", value);

                // The runtime types must match exactly, so a value of a derived type is refused.
                DbC.Require(this, value.GetType() == _value.GetType(), "Wrong type to write");

                // Save old value
                BrinoLin.BasicDataTypes.CoDIAValue lastValue = VariantValue;

                // Write new value
                _value = value;

                // Inform observers
                WriteChecksAndFireObservers(!lastValue.Equals(value));
            }
        }

        public override BrinoLin.BasicDataTypes.CoDIAValue InitialVariantValue
        {
            set {
                LogTrace.Method.Enter(this, "InitialVariantValue_set", value);

                // Skips the type check and observers, so default initialization via
                // BasicDefaultInitializerAttributeBase raises no change events.
                _value = value;
            }
        }

        #endregion

    } //class

} //namespace
