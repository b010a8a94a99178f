using System;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// DataObject for UTC date and time values
    /// </summary>
    public class DateTimeUtcDataObject: PrireLin.Frameworks.DataObjects.Framework.SimpleDataObjectBase
    {
        /// <summary>
        /// Minimum DateTimeUtc value in Ticks.
        /// </summary>
        public const Int64 MinValue = 0;

        /// <summary>
        /// Maximum DateTimeUtc value in Ticks.
        /// </summary>
        public const Int64 MaxValue = 3155378975999999999;			// equal to DateTime.MaxValue.Ticks

        /// <summary>
        /// Constructor without parameter creates %DataObject with default value.
        /// </summary>
        public DateTimeUtcDataObject()
        {
            // The shared default instance is stored. The template's DateTimeMinValueDisplayString
            // treats DateTime.MinValue as an uninitialized value for display.
            _value = DateTimeUtcValue.DefaultInstance;
        }

        /// <summary>
        /// Constructor with initial value. Default attribute value is also set but the %DataObject is NOT Writable.
        /// </summary>
        /// <param name="value">The initial value.</param>
        public DateTimeUtcDataObject(DateTime value)
        {
            // The wrapper receives the DateTime as given. Any conversion to UTC, or handling of
            // DateTimeKind, is up to DateTimeUtcValue.
            _value = new DateTimeUtcValue(value);
        }

        /// <summary>
        /// Static template for type.
        /// </summary>
        public override PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate StaticTemplate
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

        private class StaticTemplateClass : PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate
        {
            private static StaticTemplateClass _instance;

            private StaticTemplateClass()
            {
                Parent = PrireLin.Frameworks.DataObjects.Framework.DataObjectBase.GetStaticTemplate;
                Name = "DateTimeUtcDataObjectStaticTemplate";

                AddAttribute("Default", new DateTimeUtcDataObject());
                AddAttribute("FormatString", new StringDataObject());
                // The GUI shows this text instead of DateTime.MinValue, and it defaults to "-".
                AddAttribute("DateTimeMinValueDisplayString", new LocalizedStringDataObject("PrireLin.DataObjects.Strings", "DateTimeDataObject.MinValueDisplayString.DefaultValue", "d65a92e5-2595-46b9-87f4-a6a32ad93f73", "-", "Text that is displayed in GUI when DateTime.MinValue should be displayed (normally value is not initialized)"));
            }

            public static PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate Instance()
            {
                if (_instance == null)
                    _instance = new StaticTemplateClass();
                return _instance;
            }
        }

        /// <summary>
        /// Access to the value of the %DataObject
        /// </summary>
        public DateTime Value
        {
            get
            {
                return (VariantValue as DateTimeUtcValue).Value;
            }
            set
            {
                VariantValue = new DateTimeUtcValue(value);
            }
        }

        /// <summary>
        /// Default value of the %DataObject
        /// </summary>
        public DateTime Default
        {
            get
            {
                return (this["Default"] as DateTimeUtcValue).Value;
            }
            set
            {
                // Unlike the other Default setters, this one writes through the indexer rather
                // than GetAttributeDataObject(...).VariantValue.
                this["Default"] = new DateTimeUtcValue(value);
            }
        }
    }
}
