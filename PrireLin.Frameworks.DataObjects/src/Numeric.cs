using System;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// Simple numeric data object.
    /// </summary>
    abstract public class Numeric: PrireLin.Frameworks.DataObjects.Framework.SimpleDataObjectBase
    {
        /// <summary>
        /// Static template for static derived classes
        /// </summary>
        public static PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate GetStaticTemplate
        {
            get
            {
                return StaticTemplateClass.Instance();
            }
        }


        /// <summary>
        /// Dynamic template from this instance
        /// </summary>
        override public PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate StaticTemplate
        {
            get
            {
                return GetStaticTemplate;
            }
        }

        private class StaticTemplateClass : PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate
        {
            private static StaticTemplateClass _instance;

            private StaticTemplateClass()
            {
                // Numeric is abstract; this template adds display and error attributes shared by
                // all numeric types, and the range limits are added by subtypes.
                Parent = PrireLin.Frameworks.DataObjects.Framework.DataObjectBase.GetStaticTemplate;
                Name = "NumericDataObjectStaticTemplate";

                AddAttribute("FormatString", new StringDataObject());
                // The #min and #max placeholders in the fallback text are left for the consumer to
                // substitute with the range limits.
                AddAttribute("ErrorHelp", new LocalizedStringDataObject("PrireLin.DataObjects.Strings", "NumericErrorHelp", "ccd79646-3b46-488d-b87c-b381dc54898b", "Value is out of Range.\r\n\r\nValid Range: #min .. #max", "Default error help text from DataObjects Framework"));
                // This text covers the case where the Min limit exceeds the Max limit, so no value
                // can be valid until the related parameters change.
                AddAttribute("InvalidRangeErrorHelp", new LocalizedStringDataObject("PrireLin.DataObjects.Strings", "NumericInvalidRangeErrorHelp", "dc528b09-757d-4f23-83ce-b433a6ecbffb", "Value is out of Range.\r\n\r\nThis value will never become valid. Please change other related parameters first to get this value into range.", "Error help for numeric objects were the min limit is greater than the max limit"));
            }

            public static PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate Instance()
            {
                if (_instance == null)
                    _instance = new StaticTemplateClass();
                return _instance;
            }
        }


        /// <summary>
        /// Format string attribute used by GUI tools to display and enter the numeric value in a user friendly way.
        /// </summary>
        /// <remarks>
        /// The formatting language of the .NET framework applies be used in format strings.
        /// </remarks>
        public string FormatString
        {
            get
            {
                // The default FormatString is an empty StringDataObject. Consumers must handle an
                // empty format.
                return (this["FormatString"] as StringValue).Value;
            }
            set
            {
                GetAttributeDataObject("FormatString").VariantValue = new StringValue(value);
            }
        }
    }
}
