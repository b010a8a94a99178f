/*
 * Holds the settings of a control's label and reports each real change through PropertiesChanged,
 * naming the property changed. Each setting has a twin default field. InitializeDefaultValues
 * copies the current values into those fields. The private ShouldSerialize and Reset methods
 * compare against them, or restore them, for the designer. Callers therefore set the initial
 * values first and then call InitializeDefaultValues, so that only later edits count as changes.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls;

namespace PrireLin.Frameworks.GUIBase.BaseControls
{
    /// <summary>
    /// The settings of a standard control's label (caption or unit): where its text comes from, the fixed
    /// text, font style, alignment, visibility and width. Each change raises PropertiesChanged with the
    /// property's name; only values that differ from those at InitializeDefaultValues are serialized.
    /// </summary>
    public class StandardControlLabelOptions : PropertyClass
    {
        private LabelText text;
        private string fixedText;
        private FontStyle fontStyle;
        private HorizontalAlignment alignment;
        private bool visible;
        private int width;

        /// <summary>
        /// Snapshot taken by InitializeDefaultValues; before that these hold their type defaults.
        /// </summary>
        private LabelText defaultText;
        private string defaultFixedText;
        private FontStyle defaultFontStyle;
        private HorizontalAlignment defaultAlignment;
        private bool defaultVisible;
        private int defaultWidth;

        /// <summary>
        /// Defaults are not recorded here; the caller must call InitializeDefaultValues once the
        /// initial values are in place.
        /// </summary>
        public StandardControlLabelOptions(LabelText text, string fixedText, FontStyle fontStyle, HorizontalAlignment alignment, bool visible, int width)
        {
            this.text = text;
            // Null is stored as the empty string, so FixedText never returns null.
            this.fixedText = fixedText ?? string.Empty;
            this.fontStyle = fontStyle;
            this.alignment = alignment;
            this.visible = visible;
            this.width = width;
        }

        public LabelText Text
        {
            get { return this.text; }
            set
            {
                // An equal value raises nothing, so assigning the same value twice notifies only
                // once.
                if (value != this.text)
                {
                    this.text = value;
                    this.OnPropertiesChanged(new PropertyChangedEventArgs("Text"));
                }
            }
        }

        public string FixedText
        {
            get { return this.fixedText; }
            set
            {
                // Null is turned into the empty string before comparing; setting null when the
                // text is already empty raises no event.
                if (value == null)
                {
                    value = string.Empty;
                }
                // String != compares contents, not references.
                if (value != this.fixedText)
                {
                    this.fixedText = value;
                    this.OnPropertiesChanged(new PropertyChangedEventArgs("FixedText"));
                }
            }
        }

        public FontStyle FontStyle
        {
            get { return this.fontStyle; }
            set
            {
                if (value != this.fontStyle)
                {
                    this.fontStyle = value;
                    this.OnPropertiesChanged(new PropertyChangedEventArgs("FontStyle"));
                }
            }
        }

        public HorizontalAlignment Alignment
        {
            get { return this.alignment; }
            set
            {
                if (value != this.alignment)
                {
                    this.alignment = value;
                    this.OnPropertiesChanged(new PropertyChangedEventArgs("Alignment"));
                }
            }
        }

        public bool Visible
        {
            get { return this.visible; }
            set
            {
                if (value != this.visible)
                {
                    this.visible = value;
                    this.OnPropertiesChanged(new PropertyChangedEventArgs("Visible"));
                }
            }
        }

        public int Width
        {
            get { return this.width; }
            set
            {
                if (value != this.width)
                {
                    this.width = value;
                    this.OnPropertiesChanged(new PropertyChangedEventArgs("Width"));
                }
            }
        }

        /// <summary>
        /// Recording all six values at once makes the current state the baseline; for example, with
        /// Width 100 recorded, ShouldSerializeWidth is false until Width is set to anything else.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            this.defaultText = this.text;
            this.defaultFixedText = this.fixedText;
            this.defaultFontStyle = this.fontStyle;
            this.defaultAlignment = this.alignment;
            this.defaultVisible = this.visible;
            this.defaultWidth = this.width;
        }

        /// <summary>
        /// Each ShouldSerialize method tells the designer to write a setting only when it differs
        /// from its recorded default; the matching Reset method goes through the property setter,
        /// so a reset raises PropertiesChanged when it changes something.
        /// </summary>
        private bool ShouldSerializeText() { return this.text != this.defaultText; }
        private void ResetText() { this.Text = this.defaultText; }
        private bool ShouldSerializeFixedText() { return this.fixedText != this.defaultFixedText; }
        private void ResetFixedText() { this.FixedText = this.defaultFixedText; }
        private bool ShouldSerializeFontStyle() { return this.fontStyle != this.defaultFontStyle; }
        private void ResetFontStyle() { this.FontStyle = this.defaultFontStyle; }
        private bool ShouldSerializeAlignment() { return this.alignment != this.defaultAlignment; }
        private void ResetAlignment() { this.Alignment = this.defaultAlignment; }
        private bool ShouldSerializeVisible() { return this.visible != this.defaultVisible; }
        private void ResetVisible() { this.Visible = this.defaultVisible; }
        /// <summary>
        /// Without InitializeDefaultValues the default width is 0, so any non-zero width would be
        /// serialized.
        /// </summary>
        private bool ShouldSerializeWidth() { return this.width != this.defaultWidth; }
        private void ResetWidth() { this.Width = this.defaultWidth; }
    }
}
