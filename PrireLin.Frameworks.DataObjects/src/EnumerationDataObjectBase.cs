using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.DataTypes;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// Abstract base for enumeration %DataObjects.
    /// </summary>
    abstract public class EnumerationDataObjectBase: I32DataObject
    {
        /// <summary>
        /// Protected constructor for derived classes. On construction, the enumeration constants have to be set.
        /// </summary>
        protected EnumerationDataObjectBase() :
            base()
        {
        }

        /// <summary>
        /// Protected constructor for derived classes.
        /// </summary>
        /// <param name="value">Initial value (and default value for attribute Default).</param>
        protected EnumerationDataObjectBase(Int32 value) :
            base(value)
        {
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

        private class StaticTemplateClass : PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate
        {
            private static StaticTemplateClass _instance;

            private StaticTemplateClass()
            {
                // The parent is I32DataObject, so enumerations inherit the integer range
                // attributes along with their entry list.
                Parent = I32DataObject.GetStaticTemplate;
                Name = "EnumerationDataObjectStaticTemplate";
                AddAttribute("EnumerationList", new EnumerationListAttributeDataObject());

                AddAttribute("ErrorHelp", new LocalizedStringDataObject("PrireLin.DataObjects.Strings", "EnumerationDataObject.DefaultErrorHelp", "baea0398-e727-4e4b-87aa-0e7caa43d3f6", "The selected value is invalid!", "Default error help text for enumerations from DataObjects Framework"));
            }

            public static PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate Instance()
            {
                if (_instance == null)
                    _instance = new StaticTemplateClass();
                return _instance;
            }
        }


        /// <summary>
        /// Gets or sets the enumeration entry list value of this enumeration data object.
        /// </summary>
        /// <remarks>
        /// While setting this property, the type of the enumeration object must already be set and match to the
        /// enumeration type of the supplied entry list.
        /// </remarks>
        public EnumerationListValue EnumEntries
        {
            get
            {
                return this["EnumerationList"] as EnumerationListValue;
            }
            set
            {
                GetAttributeDataObject("EnumerationList").VariantValue = value;
            }
        }

        /// <summary>
        /// Gets the localized string for the current enumeration value.
        /// </summary>
        public LocalizedStringValue LabelValue
        {
            get
            {
                // If the current value has no entry, the outcome depends on the indexer of
                // EnumerationListValue.
                return this.EnumEntries[(VariantValue) as I32Value].Label;
            }
        }

        /// <summary>
        /// Sets an array of enumeration constants of the underlying enumeration becoming the new visible list of entries of this enumeration. The enumeration %DataObject has to be set as Dynamic
        /// to allow the use of this method.
        /// </summary>
        /// <param name="items">The enumeration constants that shall be visible entries for this enumeration %DataObject.</param>
        /// <param name="enumType">The type of the enumeration as required by <see cref="EnumerationListValue"/>.</param>
        public void SetVisibleItems(Int32[] items, Type enumType)
        {
            // This only works when the EnumerationList attribute is writable, meaning it is
            // declared Dynamic.
            DbC.Require(this, GetAttributeDataObject("EnumerationList").Writable, "Using SetVisibleItems() requires that the EnumerationEnumAttribute is Dynamic!");
            // The whole visible list is replaced with only the given constants. The current value
            // is not checked against the new list here.
            EnumEntries = new EnumerationListValue(EnumListGenerator.CreateEnumerationList(enumType, items));
        }
    }
}
