using System;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// DataObject for unsigned integer 32bit values
    /// </summary>
    public class U32DataObject: Integer
    {
        /// <summary>
        /// Constructor without parameter creates DataObject with default value.
        /// </summary>
        public U32DataObject()
        {
            // The shared default instance is stored rather than a new U32Value. This relies on
            // values being replaced on write, never mutated, as every setter below does.
            _value = U32Value.DefaultInstance;
        }

        /// <summary>
        /// Constructor with initial value. Default attribute value is also set but the DataObject is NOT Writable.
        /// </summary>
        /// <param name="value">The initial value and default attribute value.</param>
        public U32DataObject(UInt32 value)
        {
            // The value is stored directly in the field, bypassing SetVariantValue. No type check,
            // no observers and no flag changes happen during construction.
            _value = new U32Value(value);
        }

        /// <summary>
        /// Static template for type.
        /// </summary>
        override public PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate StaticTemplate
        {
            get
            {
                return GetStaticTemplate;
            }
        }

        /// <summary>
        /// Static template for type.
        /// </summary>
        public static PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate GetStaticTemplate
        {
            get
            {
                return StaticTemplateClass.Instance();
            }
        }

        /// <summary>
        /// This is a lazily created singleton per type, and all instances share one template. The
        /// null check is not locked, so two threads on first access could each build one.
        /// </summary>
        private class StaticTemplateClass : PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate
        {
            private static StaticTemplateClass _instance;

            private StaticTemplateClass()
            {
                // The parent chain is U32 -> Numeric, so FormatString and the error help
                // attributes are inherited from Numeric's template.
                Parent = Numeric.GetStaticTemplate;
                Name = "U32DataObjectStaticTemplate";

                // Min/Max are the adjustable range and AbsMin/AbsMax are the outer bounds. All
                // four start at the full UInt32 span, 0 .. 4294967295.
                AddAttribute("Min", new U32DataObject(0));
                AddAttribute("Max", new U32DataObject(UInt32.MaxValue));
                AddAttribute("AbsMin", new U32DataObject(0));
                AddAttribute("AbsMax", new U32DataObject(UInt32.MaxValue));
                AddAttribute("Default", new U32DataObject(0));
            }

            public static PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate Instance()
            {
                if (_instance == null)
                    _instance = new StaticTemplateClass();
                return _instance;
            }
        }

        /// <summary>
        /// Access to the value of the DataObject
        /// </summary>
        public UInt32 Value
        {
            get
            {
                // The cast uses 'as'. If the stored value were not a U32Value, .Value would throw
                // NullReferenceException instead of InvalidCastException.
                return (VariantValue as U32Value).Value;
            }
            set
            {
                VariantValue = new U32Value(value);
            }
        }

        /// <summary>
        /// Access to the lower range limit of this DataObject
        /// </summary>
        public UInt32 Min
        {
            get
            {
                return (this["Min"] as U32Value).Value;
            }
            set
            {
                // The write goes through the attribute's own data object, so that object's type
                // check and observer firing apply to the limit change.
                GetAttributeDataObject("Min").VariantValue = new U32Value(value);
            }
        }

        /// <summary>
        /// Access to the upper range limit of this DataObject
        /// </summary>
        public UInt32 Max
        {
            get
            {
                return (this["Max"] as U32Value).Value;
            }
            set
            {
                GetAttributeDataObject("Max").VariantValue = new U32Value(value);
            }
        }

        /// <summary>
        /// Attribute "AbsMin". Absolute limit of the range.
        /// </summary>
        public UInt32 AbsMin
        {
            get
            {
                return (this["AbsMin"] as U32Value).Value;
            }
            set
            {
                GetAttributeDataObject("AbsMin").VariantValue = new U32Value(value);
            }
        }

        /// <summary>
        /// Attribute "AbsMax". Absolute limit of the range.
        /// </summary>
        public UInt32 AbsMax
        {
            get
            {
                return (this["AbsMax"] as U32Value).Value;
            }
            set
            {
                GetAttributeDataObject("AbsMax").VariantValue = new U32Value(value);
            }
        }

        /// <summary>
        /// Default value of the DataObject
        /// </summary>
        public UInt32 Default
        {
            get
            {
                return (this["Default"] as U32Value).Value;
            }
            set
            {
                GetAttributeDataObject("Default").VariantValue = new U32Value(value);
            }
        }

    }
}
