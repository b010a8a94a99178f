/*
 * Adds one setting to the label options, whether a colon follows the caption, with the same
 * notify, default and serialize pattern as the base settings.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrireLin.Frameworks.GUIBase.BaseControls
{
    /// <summary>
    /// The settings of a standard control's caption label: those of any label plus whether a colon follows
    /// the caption.
    /// </summary>
    public class CaptionLabelOptions : StandardControlLabelOptions
    {
        private bool showColon;
        /// <summary>
        /// Copied from showColon by InitializeDefaultValues; until then it is false, so ShowColon
        /// true would count as changed.
        /// </summary>
        private bool defaultShowColon;

        /// <summary>
        /// The showColon argument is stored but not taken as the default; only
        /// InitializeDefaultValues records defaults.
        /// </summary>
        public CaptionLabelOptions(LabelText text, string fixedText, FontStyle fontStyle, HorizontalAlignment alignment, bool visible, int width, bool showColon)
            : base(text, fixedText, fontStyle, alignment, visible, width)
        {
            this.showColon = showColon;
        }

        public bool ShowColon
        {
            get { return this.showColon; }
            set
            {
                // Setting the current value again raises no PropertiesChanged.
                if (value != this.showColon)
                {
                    this.showColon = value;
                    this.OnPropertiesChanged(new PropertyChangedEventArgs("ShowColon"));
                }
            }
        }

        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
            this.defaultShowColon = this.showColon;
        }

        /// <summary>
        /// The WinForms designer finds these private methods by their ShouldSerialize and Reset
        /// names; ShowColon is written only when it differs from the recorded default.
        /// </summary>
        private bool ShouldSerializeShowColon() { return this.showColon != this.defaultShowColon; }
        private void ResetShowColon() { this.ShowColon = this.defaultShowColon; }
    }
}
