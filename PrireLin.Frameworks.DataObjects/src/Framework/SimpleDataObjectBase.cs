using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Logging;

namespace PrireLin.Frameworks.DataObjects.Framework
{
    /// <summary>
    /// Abstract base for simple data objects.
    /// 
    /// Simple data objects are containers of a single value of a simple data type instance.
    /// </summary>
    public abstract class SimpleDataObjectBase: DataObjectBase
    {
        /// <summary>
        /// The stored value.
        /// </summary>
        protected CoDIAValue _value;

        /// <summary>
        /// Intermediate access method for <c>VariantValue</c> property get.
        /// Reimplement this in derived classes to change the way, the variant value is returned.
        /// </summary>
        /// <returns>The value.</returns>
        protected internal virtual CoDIAValue GetVariantValue()
        {
            return _value;
        }

        /// <summary>
        /// Intermediate access method for <c>VariantValue</c> property setter.
        /// Reimplement this in derived classes to change the way, the variant value is stored.
        /// </summary>
        /// <param name="value">Value to store.</param>
        /// <param name="flagsToSet">Flags to set (if not yet set).</param>
        /// <param name="flagsToReset">Flags to reset (if set).</param>
        protected internal override void SetVariantValue(CoDIAValue value, PrireLin.Frameworks.DataObjects.Framework.EDataObjectFlags flagsToSet, PrireLin.Frameworks.DataObjects.Framework.EDataObjectFlags flagsToReset)
        {
            // This is an exact runtime type match, so a value of a derived value type is also
            // rejected.
            if (value.GetType() != _value.GetType())
            {
                BrinoLin.Infrastructure.DesignByContract.DbC.Fail(this,
                    "Wrong type to write: " + value.GetType() + " instead of " + _value.GetType() );
            }

            // The old value is captured before the field is overwritten, so the change test below
            // can compare old against new.
            CoDIAValue oldValue = VariantValue;
            _value = value;

            // Normally observers learn "changed" only when the values differ by Equals. With
            // FireEventOnEveryWrite set, even an equal write is reported as a change.
            if ((_flags & EDataObjectFlags.FireEventOnEveryWrite) == 0)
                WriteChecksAndFireObservers(oldValue.Equals(value) == false, _flags, flagsToSet, flagsToReset);
            else
                WriteChecksAndFireObservers(true, _flags, flagsToSet, flagsToReset);
        }

        /// <summary>
        /// Variant value of this data object.
        /// </summary>
        public sealed override CoDIAValue VariantValue
        {
            get
            {
                return GetVariantValue();
            }
            set
            {
                LogTrace.Method.Enter(this, "VariantValue_set", value);
                SetVariantValue(value, PrireLin.Frameworks.DataObjects.Framework.EDataObjectFlags.None, PrireLin.Frameworks.DataObjects.Framework.EDataObjectFlags.None);
            }
        }

        /// <summary>
        /// Set the variant value AND flags on one step.
        /// </summary>
        /// <param name="value">The value to set.</param>
        /// <param name="flagsToSet">Flags that should be set (if not yet set).</param>
        /// <param name="flagsToReset">Flags that should be reset (if set).</param>
        /// <remarks>
        /// This method is part of the low level access basis to flag managment.
        /// </remarks>
        public sealed override void SetVariantValueAndFlags(CoDIAValue value, PrireLin.Frameworks.DataObjects.Framework.EDataObjectFlags flagsToSet, PrireLin.Frameworks.DataObjects.Framework.EDataObjectFlags flagsToReset)
        {
            LogTrace.Method.Enter(this, "SetVariantValueAndFlags", value);

            SetVariantValue(value, flagsToSet, flagsToReset);
        }

        /// <summary>
        /// The initial value.
        /// 
        /// This also should set the initial flags.
        /// </summary>
        public override CoDIAValue InitialVariantValue
        {
            set
            {
                LogTrace.Method.Enter(this, "InitialVariantValue_set", value);

                // Only the initial value is set here. There is no type check and no observer call;
                // instead ValueInitialized sets up the initial flags.
                _value = value;

                ((IFlagsManagement)this).ValueInitialized();
            }
        }

        /// <summary>
        /// Handle all value indepedented plausibility tests and corrections when something in this data object changed.
        /// </summary>
        /// <param name="valueChanged">true when the value has changed.</param>
        protected internal sealed override void WriteChecks(bool valueChanged)
        {
            // Only a real change to a non-attribute object with FreezeBeforeWrite marks the object
            // as SessionModified. Changes to attributes such as Min or Default never do.
            if (valueChanged && (IsAttribute == false) && FreezeBeforeWrite)
                _flags |= PrireLin.Frameworks.DataObjects.Framework.EDataObjectFlags.SessionModified;
        }

        /// <summary>
        /// Low level method to fire the subscribers subscribed to this data object. For every registered data object, only the
        /// <c>SyncNotify()</c> method will be called.
        /// </summary>
        /// <param name="reason">See remarks!</param>
        /// <param name="argument">See remarks!</param>
        public sealed override void FireSubscriber(IPublishingReasons reason, object argument)
        {
            base.FireSubscriber(reason, argument);
        }
    }
}
