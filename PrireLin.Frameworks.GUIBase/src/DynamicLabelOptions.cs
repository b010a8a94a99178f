using PrireLin.Components.GUI.NativeControls;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// This class provides additional property options for the display of a label
    /// </summary>
    /// <category>Codia .NET: Frameworks.GUIBase</category>
    public class DynamicLabelOptions : LabelOptions
    {
        /// <summary>
        /// Standardized loadtime property
        /// </summary>
        protected LabelText labelText;

        #region Default values
        private LabelText defaultLabelText;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes the extended label with some default values.
        /// </summary>
        public DynamicLabelOptions()
        { }

        /// <summary>
        /// Initializes the extended label with the give default values.
        /// </summary>
        /// <param name="defaultFontStyle">The default font style.</param>
        /// <param name="defaultAlignment">The default alignement.</param>
        public DynamicLabelOptions(LabelText defaultText, string defaultFixedText, FontStyle defaultFontStyle, HorizontalAlignment defaultAlignment, bool defaultVisible)
            : base(defaultFontStyle, defaultAlignment, defaultFixedText, defaultVisible)
        {
            // The passed text also becomes the default for ResetText and ShouldSerializeText
            // through InitializeDefaultValuesPrivate.
            labelText = defaultText;

            InitializeDefaultValuesPrivate();
        }
        #endregion

        #region InitializeDefaultValues

        ///<!-- No summary for generated methods -->
        public override void InitializeDefaultValues()
        {
            // call base methods for default values
            base.InitializeDefaultValues();
            // The current label text is taken over as the new default after the base defaults are
            // stored, so later changes are measured against it.
            InitializeDefaultValuesPrivate();
        }

        private void InitializeDefaultValuesPrivate()
        {
            defaultLabelText = labelText;
        }
        #endregion

        #region LabelText
        /// <summary>
        /// Gets or sets the standardized load-time Codia property.
        /// </summary>
        /// <category>Frameworks.GUIBase</category>
        public LabelText Text
        {
            get { return labelText; }
            set
            {
                if (labelText != value)
                {
                    labelText = value;
                    this.OnPropertiesChanged(new PropertyChangedEventArgs("Text"));
                }
            }
        }
        private void ResetText()
        {
            // Reset and ShouldSerialize are private and found by name through the component
            // model's Reset and ShouldSerialize convention.
            Text = defaultLabelText;
        }
        private bool ShouldSerializeText()
        {
            // Text is serialized only when it differs from the stored default, which keeps default
            // values out of designer code.
            return !(Text == defaultLabelText);
        }



        /// <summary>
        /// Gets or sets the standardized load-time Codia property. Contains a fixed text that will be shown.
        /// </summary>
        /// <category>Frameworks.GUIBase</category>
        public string FixedText
        {
            // FixedText reads and writes the base class field text, not labelText; both properties
            // raise separate change notifications.
            get { return text; }
            set
            {
                if (text != value)
                {
                    text = value;
                    this.OnPropertiesChanged(new PropertyChangedEventArgs("FixedText"));
                }
            }
        }
        private void ResetFixedText()
        {
            // defaultText belongs to the base class, which fills it in from defaultFixedText in
            // the base constructor.
            FixedText = defaultText;
        }
        private bool ShouldSerializeFixedText()
        {
            return FixedText != defaultText;
        }
        #endregion
    }
}
