/*
 * A data object holding a DateTime inside a DateTimeValue. Its typed Value and Default properties
 * cast the stored variant values back to DateTimeValue, so both must hold that type. Every
 * instance shares one static template, built on first access, which chains to the DataObjectBase
 * template and declares the Default, FormatString and DateTimeMinValueDisplayString attributes.
 */
using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects
{
    #region DataObject definition
    public class DateTimeDataObject : SimpleDataObjectBase
    {
        #region CLASS TEMPLATE

        private class DateTimeDataObjectTemplate : DataObjectTemplate
        {
            private static DateTimeDataObjectTemplate _instance = null;

            private DateTimeDataObjectTemplate()
            {
                // The template's parent is the DataObjectBase static template; the display-string
                // attribute is a localized string whose default text is "-".
                this.Parent = DataObjectBase.GetStaticTemplate;
                this.Name = "DateTimeDataObjectStaticTemplate";
                AddAttribute("Default", new DateTimeDataObject());
                AddAttribute("FormatString", new StringDataObject());
                AddAttribute("DateTimeMinValueDisplayString", new LocalizedStringDataObject(
                    "PrireLin.DataObjects.Strings", "DateTimeDataObject.MinValueDisplayString.DefaultValue",
                    "43940795-aa80-4a05-9059-86c9e7f65a24", "-",
                    "Text that is displayed in GUI when DateTime.MinValue should be displayed (normally value is not initialized)"));
            }

            public static DataObjectTemplate Instance()
            {
                // Built on the first call, then the same instance is returned for every later
                // call.
                if (_instance == null)
                    _instance = new DateTimeDataObjectTemplate();
                return _instance;
            }
        }

        #endregion

        public DateTimeDataObject()
        {
            // Without an argument the stored value starts as DateTimeValue.DefaultInstance rather
            // than a new DateTimeValue.
            _value = DateTimeValue.DefaultInstance;
        }

        /// <summary>
        /// Constructor with initial Value
        /// </summary>
        /// <param name="value"></param>
        public DateTimeDataObject(DateTime value)
        {
            _value = new DateTimeValue(value);
        }

        /// <summary>
        /// Retrieves the static template of a class having this meta class as type.
        /// </summary>
        public override DataObjectTemplate StaticTemplate
        {
            get
            {
                // Every instance returns the same shared template.
                return GetStaticTemplate;
            }
        }

        public static DataObjectTemplate GetStaticTemplate
        {
            get
            {
                return DateTimeDataObjectTemplate.Instance();
            }
        }


        public DateTime Value
        {
            // Setting wraps the DateTime in a new DateTimeValue and assigns it through
            // VariantValue; reading throws InvalidCastException if VariantValue holds a different
            // type.
            get { return ((DateTimeValue) VariantValue).Value; }
            set { VariantValue = new DateTimeValue(value); }
        }

        /// <summary>
        /// Default value of Attribute
        /// </summary>
        public DateTime Default
        {
            // Reads and writes the attribute named Default through the indexer, with the same
            // DateTimeValue wrapping and cast as Value.
            get { return ((DateTimeValue)this["Default"]).Value; }
            set { this["Default"] = new DateTimeValue(value); }
        }

        /// <summary>
        /// A lower date bound value for date object.
        /// </summary>
        public const long MinValue = 0L;

        /// <summary>
        /// An upper date bound value for a date object.
        /// </summary>
        public const long MaxValue = 3155378975999999999L;
    }

    #endregion
}
