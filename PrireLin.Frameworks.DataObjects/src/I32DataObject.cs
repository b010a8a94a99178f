using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// DataObject which contains a value of type int 
    /// Additional information about the general parameters of this DataObject
    /// and in particular about the restricted variant types can be found in [ref1]
    /// </summary>
    public class I32DataObject : Integer
    {
        /// <summary>
        /// creates a new instance of a I32DataObject
        /// </summary>
        public I32DataObject() :
            base()
        {
            // Shares I32Value.DefaultInstance until a value is assigned.
            _value = I32Value.DefaultInstance;
        }

        /// <summary>
        /// creates a new instance of a I32DataObject
        /// </summary>
        /// <param name="value">the value of this data object</param>
        public I32DataObject(int value)
            : base()
        {
            _value = new I32Value(value);
        }


        /// <summary>
        /// gets the DataObject's template which represents the complete static data including all static attributes
        /// </summary>
        /// <value>The DataObject's template</value>
        public new static DataObjectTemplate GetStaticTemplate { get { return I32DataObjectStaticTemplate.Instance(); } }

        /// <summary>
        /// Gets the StaticTemplate as a DataObjectTemplate
        /// </summary>
        /// <value>The StaticTemplate</value>
        public override DataObjectTemplate StaticTemplate { get { return GetStaticTemplate; } }

        /// <summary>
        /// Gets or sets the Variant value of this DataObject
        /// </summary>
        /// <value>The Variant value</value>
        public int Value
        {
            // Throws NullReferenceException if the variant value is not an I32Value.
            get { return (VariantValue as I32Value).Value; }
            set { VariantValue = new I32Value(value); }
        }

        /// <summary>
        /// Gets or sets the Min Attribute
        /// </summary>
        /// <value>The min</value>
        public int Min
        {
            // Reads the attribute from the instance or its template; throws if that attribute is
            // not an I32Value.
            get { return (this["Min"] as I32Value).Value; }
            // Each setter writes a new I32Value into the attribute object for its name.
            set { GetAttributeDataObject("Min").VariantValue = new I32Value(value); }
        }

        /// <summary>
        /// Gets or sets the Max Attribute
        /// </summary>
        /// <value>The max</value>
        public int Max
        {
            get { return (this["Max"] as I32Value).Value; }
            set { GetAttributeDataObject("Max").VariantValue = new I32Value(value); }
        }

        /// <summary>
        /// Gets or sets the AbsMin Attribute
        /// </summary>
        /// <value>The absmin</value>
        public int AbsMin
        {
            get { return (this["AbsMin"] as I32Value).Value; }
            set { GetAttributeDataObject("AbsMin").VariantValue = new I32Value(value); }
        }

        /// <summary>
        /// Gets or sets the AbsMax Attribute
        /// </summary>
        /// <value>The absmax</value>
        public int AbsMax
        {
            get { return (this["AbsMax"] as I32Value).Value; }
            set { GetAttributeDataObject("AbsMax").VariantValue = new I32Value(value); }
        }

        /// <summary>
        /// Gets or sets the Default Attribute
        /// </summary>
        /// <value>The default</value>
        public int Default
        {
            get { return (this["Default"] as I32Value).Value; }
            set { GetAttributeDataObject("Default").VariantValue = new I32Value(value); }
        }
        /// <summary>
        /// Template class for I32DataObject
        /// </summary>
        private class I32DataObjectStaticTemplate : DataObjectTemplate
        {
            /// <summary>
            /// Ctor
            /// </summary>
            private I32DataObjectStaticTemplate()
            {
                // Parent
                Parent = Numeric.GetStaticTemplate;
                Name = "I32DataObjectStaticTemplate";
                // Min and AbsMin default to int.MinValue and Max and AbsMax to int.MaxValue, so
                // out of the box the whole int range is allowed.
                AddAttribute("Min", new I32DataObject(int.MinValue));
                AddAttribute("Max", new I32DataObject(int.MaxValue));
                AddAttribute("AbsMin", new I32DataObject(int.MinValue));
                AddAttribute("AbsMax", new I32DataObject(int.MaxValue));
                // Default is 0, which lies inside the default range.
                AddAttribute("Default", new I32DataObject(0));
            }
            // singleton instance
            private static I32DataObjectStaticTemplate _instance;

            /// <summary>
            /// Method to access a single instance of I32DataObjectStaticTemplate
            /// </summary>
            /// <returns>the instance of I32DataObjectStaticTemplate</returns>
            public static DataObjectTemplate Instance()
            {
                // Lazy singleton with no lock. The attribute objects above are built by the
                // I32DataObject constructor, which does not touch the template, so there is no
                // recursion.
                if (_instance == null)
                    _instance = new I32DataObjectStaticTemplate();
                return _instance;
            }
        }
    }
}
