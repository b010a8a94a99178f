using BrinoLin.BasicDataTypes;
using System;

namespace BrinoLin.Frameworks.BasicDataObjects.Framework
{
    /// <summary>
    /// Base class to be implemented by attributes of all specified data objects to specify its default values.
    /// </summary>
    public abstract class BasicDefaultInitializerAttributeBase : Attribute, IDataObjectDecoratorAttribute
    {
        protected BasicDefaultInitializerAttributeBase(CoDIAValue value)
        {
            _value = value;
        }


        public CoDIAValue Value
        {
            get {
                return _value;
            }
        }

        /// <summary>
        /// Writes the same value instance as both the initial and the default value, without
        /// notifying observers.
        /// </summary>
        public virtual void ApplyToDataObject(IBasicDataObjectBase dataObject)
        {
            ((IBasicObject)dataObject).InitialVariantValue = Value;
            // Value is not cloned here, so the data object and DefaultValue share the attribute's
            // instance.
            dataObject.DefaultValue = Value;
        }


        private CoDIAValue _value;
    } //class

} //namespace
