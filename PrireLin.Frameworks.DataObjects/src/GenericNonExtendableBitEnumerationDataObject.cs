using System;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// Generic specialization of <see cref="NonExtendableBitEnumerationDataObject"/> that allows you to use self defined enumeration constants.
    /// </summary>
    /// <remarks>
    /// Derive a class from this class with a <code>[Flags]</code> attributed Enum that contains all known bits. You will need a separate %DataObject instance for every bit enumeration in your structure.
    /// For this type of %DataObject, the underlying base enumeration 
    /// list cannot be changed at runtime!
    /// </remarks>
    /// <seealso cref="NonExtendableBitEnumerationDataObject"/>
    /// <typeparam name="T">Instantiate this with a <c>[Flags]</c> attributed enum type that contains all known bits.</typeparam>
    public class GenericNonExtendableBitEnumerationDataObject<T>: NonExtendableBitEnumerationDataObject
        where T: struct
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public GenericNonExtendableBitEnumerationDataObject()
            : base()
        {
        }

        /// <summary>
        /// Constructor with initial value. This value will also be set as default attribute value. Default attribute value is NOT Writable.
        /// </summary>
        /// <param name="value">The initial value of the bit enumeration</param>
        public GenericNonExtendableBitEnumerationDataObject(T value)
            : base(ToUInt(value))
        {
        }

        /// <summary>
        /// Access to the value of the DataObject
        /// </summary>
        public new T Value
        {
            get
            {
                // This maps the raw uint back onto T. Bits that T does not name survive as a
                // numeric enum value and are not rejected here.
                return (T) Enum.ToObject(typeof(T), base.Value);
            }
            set
            {
                base.Value = ToUInt(value);
            }
        }

        /// <summary>
        /// Convert.ChangeType needs T's underlying value to fit in uint. For example, an enum with
        /// a negative member, or a long member above UInt32.MaxValue, throws OverflowException.
        /// </summary>
        private static uint ToUInt(T value)
        {
            return (uint) Convert.ChangeType(value, typeof(uint));
        }


        /// <summary>
        /// Default value of the DataObject
        /// </summary>
        public new T Default
        {
            get
            {
                return (T) Enum.ToObject(typeof(T), base.Default);
            }
            set
            {
                base.Default = ToUInt(value);
            }
        }

        /// <summary>
        /// Dynamic template from this instance
        /// </summary>
        public override PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate StaticTemplate
        {
            get
            {
                return GetStaticTemplate;
            }
        }

        /// <summary>
        /// Static template for static derived classes
        /// </summary>
        public static PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate GetStaticTemplate
        {
            get
            {
                return StaticTemplateClass<T>.Instance();
            }
        }

        /// <summary>
        /// X is always T here. Because this is a nested generic class, each closed T gets its own
        /// static _instance and therefore its own template.
        /// </summary>
        private class StaticTemplateClass<X>: PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate
        {
            private static StaticTemplateClass<X> _instance;

            private StaticTemplateClass()
            {
                Parent = BitEnumerationDataObjectBase.GetStaticTemplate;
                // The name includes the full enum type name, so templates for different flag enums
                // are told apart.
                Name = "GenericNonExtendableBitEnumerationDataObject-" + typeof(X);
                // The BitEnumerationList attribute is only added when the generator accepts the
                // enum type. Otherwise the inherited list from the parent template is used.
                if (PrireLin.Infrastructure.Helper.EnumListGenerator.CanGenerateEnumList(typeof(X)))
                    AddAttribute("BitEnumerationList", new BitEnumerationListAttributeDataObject(PrireLin.Infrastructure.Helper.EnumListGenerator.CreateBitEnumerationList(typeof(X))));
            }

            public static PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate Instance()
            {
                if (_instance == null)
                    _instance = new StaticTemplateClass<X>();
                return _instance;
            }
        }
    }
}
