using System;
using System.ComponentModel;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// This class provides additional property options for AdvancedButtonOptions
    /// </summary>
    /// <category>Codia .NET: Frameworks.GUIBase</category>
    public class ButtonOptions : AdvancedButtonOptions
    {
        /// <summary>
        /// hold the fixed text
        /// </summary>
        private string fixedText = "";

        /// <summary>
        /// holds the captionstyle
        /// </summary>
        private CaptionStyle text = CaptionStyle.ParameterLabel;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ButtonOptions(AdvancedButton assignedButton) : base(assignedButton)
        {
        }

        /// <summary>
        /// Gets / sets the text for this button.
        /// </summary>
        /// <category>Frameworks.GUIBase</category>
        [DefaultValue(CaptionStyle.ParameterLabel)]
        public virtual CaptionStyle Text
        {
            // A new button captions itself with the parameter label, unlike a check box, whose
            // caption defaults to None.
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
        /// Gets / Set the FixedText
        /// </summary>
        /// <category>Frameworks.GUIBase</category>
        [DefaultValue("")]
        public virtual string FixedText {
            get { return fixedText; }
            set
            {
                // extract null values
                if (value == null)
                {
                    value = string.Empty;
                }
               
                if (value != fixedText)
                {
                    fixedText = value;
                    this.OnPropertiesChanged(new PropertyChangedEventArgs("FixedText"));
                }
            }
        }

        /// <summary>
        /// Raised when the assigned button is clicked.
        /// </summary>
        /// <category>Frameworks.GUIBase</category>
        [Browsable(false)]
        public new event EventHandler Click
        {
             // The handlers are attached directly to the button, so the sender they receive is the
             // button and not this options object.
             add { this.AssignedButton.Click += value; }
             remove { this.AssignedButton.Click -= value; }
        }
    }
}
