using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// A <see cref="Numeric">numeric data object</see> that encapsulates a <see cref="System.Double" />
    /// The <see cref="Numeric.VariantValue" /> property is of type <see cref="CoDIA.BasicDataTypes.DoubleValue" />
    /// </summary>
    public class DoubleDataObject : Numeric
    {
        /// <summary>
        /// Constructor for null-frame. Do not use, only for CasTooL internal purposes.
        /// </summary>
        public DoubleDataObject()
            : base()
        {
            // The parameterless constructor starts from the shared default DoubleValue instead of
            // a new instance.
            _value = DoubleValue.DefaultInstance;
        }

        /// <summary>
        /// Constructor which applies a start value to the created <see cref="DoubleDataObject" />
        /// </summary>
        /// <param name="value">Start value.</param>
        public DoubleDataObject(double value)
            : base()
        {
            _value = new DoubleValue(value);
        }

        /// <summary>
        /// Abstract method to retrieve the static <see cref="Framework.DataObjectTemplate" /> 
        /// from the derived class.
        /// </summary>
        public override Framework.DataObjectTemplate StaticTemplate { get { return GetStaticTemplate; } }

        /// <summary>
        /// Static method to retrieve the static template of the DataObject
        /// </summary>
        public static Framework.DataObjectTemplate GetStaticTemplate { get { return DoubleDataObjectStaticTemplate.Instance(); } }

        /// <summary>
        /// Property to get/set the value of the DoubleDataObject
        /// </summary>
        public double Value
        {
            get { return (VariantValue as DoubleValue).Value; }
            set { VariantValue = new DoubleValue(value); }
        }

        /// <summary>
        /// Minimum value attribute of the DoubleDataObject
        /// </summary>
        public double Min
        {
            // These accessors assume the attribute exists and holds a DoubleValue; otherwise the
            // cast yields null and reading .Value throws.
            get { return (((this)["Min"]) as DoubleValue).Value; }
            // Setting writes the attribute data object, so it only takes effect where that
            // attribute is present on this instance.
            set { (GetAttributeDataObject("Min")).VariantValue = new DoubleValue(value); }
        }

        /// <summary>
        /// Maximum value attribute of the DoubleDataObject
        /// </summary>
        public double Max
        {
            get { return (((this)["Max"]) as DoubleValue).Value; }
            set { (GetAttributeDataObject("Max")).VariantValue = new DoubleValue(value); }
        }

        /// <summary>
        /// Absolute minimum value attribute of the DoubleDataObject
        /// </summary>
        public double AbsMin
        {
            get { return (((this)["AbsMin"]) as DoubleValue).Value; }
            set { (GetAttributeDataObject("AbsMin")).VariantValue = new DoubleValue(value); }
        }

        /// <summary>
        /// Absolute maximum value attribute of the DoubleDataObject
        /// </summary>
        public double AbsMax
        {
            get { return (((this)["AbsMax"]) as DoubleValue).Value; }
            set { (GetAttributeDataObject("AbsMax")).VariantValue = new DoubleValue(value); }
        }

        /// <summary>
        /// Default value attribute of the DoubleDataObject
        /// </summary>
        public double Default
        {
            get { return (((this)["Default"]) as DoubleValue).Value; }
            set { (GetAttributeDataObject("Default")).VariantValue = new DoubleValue(value); }
        }

        #region StaticTemplate

        /// <summary>
        /// Static template for the <see cref="DoubleDataObject"/>
        /// </summary>
        private class DoubleDataObjectStaticTemplate : Framework.DataObjectTemplate
        {
            /// <summary>
            /// Lazily created singleton without locking; two threads creating it at once can each
            /// build an instance.
            /// </summary>
            private static DoubleDataObjectStaticTemplate _instance = null;

            /// <summary>
            /// Constructor. Defines the template.
            /// </summary>
            private DoubleDataObjectStaticTemplate()
            {
                // Parent is set first so the Numeric attributes are inherited before the
                // double-specific ones are added.
                this.Parent = Numeric.GetStaticTemplate;
                this.Name = "DoubleDataObjectStaticTemplate";

                // Limits default to the infinities, so a fresh object is unbounded until Min/Max
                // or AbsMin/AbsMax are narrowed; Default starts at 0.
                AddAttribute("Min", new DoubleDataObject(double.NegativeInfinity));
                AddAttribute("Max", new DoubleDataObject(double.PositiveInfinity));
                AddAttribute("AbsMin", new DoubleDataObject(double.NegativeInfinity));
                AddAttribute("AbsMax", new DoubleDataObject(double.PositiveInfinity));
                AddAttribute("Default", new DoubleDataObject(0));
            }

            /// <summary>
            /// Singleton implementation.
            /// </summary>
            /// <returns>The instance of the template</returns>
            public static Framework.DataObjectTemplate Instance()
            {
                if (_instance == null)
                {
                    _instance = new DoubleDataObjectStaticTemplate();
                }

                return _instance;
            }
        }
        #endregion
    }
}
