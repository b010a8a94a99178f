using PrireLin.Components.GUI.NativeControls;
using System.ComponentModel;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// This class provides additional property options for the display of a checkbox
    /// </summary>
    /// <category>Codia .NET: Frameworks.GUIBase</category>
    public class CheckboxOptions : AdvancedCheckBoxOptions
    {
        /// <summary>
        /// holds the CaptionState (ParameterLabel or None or empty)
        /// </summary>
        private CaptionStyle text;
        /// <summary>
        /// holds the fixed text
        /// </summary>
        private string fixedText = "";

        /// <summary>
        /// Constructor
        /// </summary>
        public CheckboxOptions(AdvancedCheckBox assignedCheckbox) : base(assignedCheckbox)
        {
        }

        /// <summary>
        /// Gets / sets the label of the checkbox.
        /// </summary>
        /// <category>Frameworks.GUIBase</category>
        [DefaultValue(CaptionStyle.None)]
        public virtual CaptionStyle Text
        {
            // With no initializer, the field starts at the enum's zero value, which has to match
            // the declared default of None.
            get { return text; }
            set
            {
                if (value != text)
                {
                    text = value;
                    this.OnPropertiesChanged(new PropertyChangedEventArgs("Text"));
                }
            }
        }

        /// <summary>
        /// Gets/ Set the FixedText
        /// </summary>
        /// <category>Frameworks.GUIBase</category>
        [DefaultValue("")]
        public virtual string FixedText {
            get { return fixedText; }
            set
            {
                // extract null values
                if (value == null)
                    value = string.Empty;

                if (value != fixedText)
                {
                    fixedText = value;
                    this.OnPropertiesChanged(new PropertyChangedEventArgs("FixedText"));
                }
            }
        }
    }
}
