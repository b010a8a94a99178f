using PrireLin.Components.GUI.NativeControls;
using System.Drawing;
using System.ComponentModel;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// This class provides additional property options for the display of a label
    /// </summary>
    /// <category>Codia .NET: Frameworks.GUIBase</category>
    public class CodiaAdvancedLabelOptions : AdvancedLabelOptions
    {

        /// <summary>
        /// Stores the text alignement
        /// </summary>
        private ExtendedHorizontalAlignment textAlign;
        /// <summary>
        /// The default is only captured in InitializeDefaultValues; until that is called it is
        /// false.
        /// </summary>
        private bool defaultAutoHeight;

        /// <summary>
        /// Constructor
        /// </summary>
        public CodiaAdvancedLabelOptions(AdvancedLabel assignedAdvancedLabel) : base(assignedAdvancedLabel)
        {
            
        }

        /// <summary>
        /// Gets / sets the text alignment
        /// </summary>
        /// <category>Frameworks.GUIBase</category>
        [DefaultValue(ExtendedHorizontalAlignment.Automatic)]
        public ExtendedHorizontalAlignment TextAlign
        {
            get { return textAlign; }
            set
            {
                if (value != textAlign)
                {
                    textAlign = value;

                    // Automatic leaves the label's current ContentAlignment as it is, and only the
                    // property change is raised.
                    switch (textAlign)
                    {
                        case ExtendedHorizontalAlignment.Left:
                            // Every explicit value maps to a vertically centered ContentAlignment,
                            // for example Right to MiddleRight.
                            this.AssignedAdvancedLabel.TextAlign = ContentAlignment.MiddleLeft;
                            break;
                        case ExtendedHorizontalAlignment.Center:
                            this.AssignedAdvancedLabel.TextAlign = ContentAlignment.MiddleCenter;
                            break;
                        case ExtendedHorizontalAlignment.Right:
                            this.AssignedAdvancedLabel.TextAlign = ContentAlignment.MiddleRight;
                            break;
                    }

                    this.OnPropertiesChanged(new PropertyChangedEventArgs("TextAlign"));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [auto height].
        /// </summary>
        /// <value><c>true</c> if [auto height]; otherwise, <c>false</c>.</value>
        /// <category>Frameworks.GUIBase</category>
        [RefreshProperties(RefreshProperties.All)]
        public virtual bool AutoHeight
        {
            // AutoHeight is a different name for the label's AutoSize, and the value is held only
            // by the control.
            get { return this.AssignedAdvancedLabel.AutoSize; }
            set
            {
                if (value != this.AssignedAdvancedLabel.AutoSize)
                {
                    this.AssignedAdvancedLabel.AutoSize = value;
                    this.OnPropertiesChanged(new PropertyChangedEventArgs("AutoHeight"));
                }
            }
        }

        private void ResetAutoHeight()
        {
            AutoHeight = defaultAutoHeight;
        }

        private bool ShouldSerializeAutoHeight()
        {
            // Serialized only if it differs from the AutoSize captured in InitializeDefaultValues.
            return !(AutoHeight == defaultAutoHeight);
        }

        #region InitializeDefaultValues

        ///<!-- No summary for generated methods -->
        public override void InitializeDefaultValues()
        {
            // call base methods for default values
            base.InitializeDefaultValues();
           
            // Store the AutoHeight value
            this.defaultAutoHeight = this.AssignedAdvancedLabel.AutoSize;
        }
        #endregion
    }
}
