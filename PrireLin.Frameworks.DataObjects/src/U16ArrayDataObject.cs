using System;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.DataTypes;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// DataObject for unsigned 16-bit integer value arrays
    /// </summary>
    public class U16ArrayDataObject: PrireLin.Frameworks.DataObjects.Framework.SimpleDataObjectBase
    {
        /// <summary>
        /// Constructor without parameter creates %DataObject with default value.
        /// Default attribute value is NOT set.
        /// </summary>
        public U16ArrayDataObject()
        {
            // The shared default instance is stored. Because the Value getter exposes the array,
            // writing into that array would alter the shared default.
            _value = U16ArrayValue.DefaultInstance;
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
                Name = "U16ArrayDataObjectStaticTemplate";

                // The Default attribute holds the type's default array; no Min or Max attributes
                // exist for arrays.
                AddAttribute("Default", new U16ArrayDataObject());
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
        public UInt16[] Value
        {
            get
            {
                // This returns the array stored in the value. Changing its elements in place
                // bypasses SetVariantValue, so no observers fire and no change is detected.
                return (VariantValue as U16ArrayValue).Value;
            }
            set
            {
                VariantValue = new U16ArrayValue(value);
            }
        }

        /// <summary>
        /// Default value of the DataObject
        /// </summary>
        public UInt16[] Default
        {
            get
            {
                return (this["Default"] as U16ArrayValue).Value;
            }
            set
            {
                GetAttributeDataObject("Default").VariantValue = new U16ArrayValue(value);
            }
        }
    }
}
