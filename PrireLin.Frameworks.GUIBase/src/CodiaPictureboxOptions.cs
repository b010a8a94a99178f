/*
 * Adapts an AdvancedPictureBox for designer-facing options, raising OnPropertiesChanged only when
 * a value actually changes. SizeMode writes straight through to the control, while Alignment is
 * kept only in this object's own field.
 */
using System.ComponentModel;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls;

namespace PrireLin.Frameworks.GUIBase
{
    /// <!-- No summary tags for generated methods. -->
    public class CodiaPictureboxOptions : PictureboxOptions
    {
        /// <summary>
        /// holds the imageAlign property
        /// </summary>
        protected HorizontalAlignment imageAlign;

        /// <!-- No summary tags for generated methods. -->
        public CodiaPictureboxOptions(AdvancedPictureBox assignedPicturebox) : base(assignedPicturebox)
        {
        }

        /// <summary>A AdvancedPictureBox reference to the assigned Picturebox control.</summary>
        protected AdvancedPictureBox AssignedPictureBox
        {
            // The "as" cast gives null when assignedControl is not an AdvancedPictureBox.
            get { return assignedControl as AdvancedPictureBox; }
        }



        ///<!-- OwnerPorperty: SizeMode -->
        ///<!-- PropertySpecifier: Overridden -->
        /// <category>Frameworks.GUIBase</category>
        public override System.Windows.Forms.PictureBoxSizeMode SizeMode
        {
            // Reading goes through the base class, whereas the setter below checks and writes the
            // control directly.
            get { return base.SizeMode; }
            set
            {
                // Comparing against the control's current mode keeps a repeated assignment from
                // raising a change notification.
                if (value != AssignedPictureBox.SizeMode)
                {
                    AssignedPictureBox.SizeMode = value;
                    this.OnPropertiesChanged(new System.ComponentModel.PropertyChangedEventArgs("SizeMode"));
                }
            }
        }

        ///<!-- PropertySpecifier: Codia -->
        /// <category>Frameworks.GUIBase</category>
        [DefaultValue(HorizontalAlignment.Left)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public HorizontalAlignment Alignment
        {
            get { return imageAlign; }
            set
            {
                if (value != imageAlign)
                {
                    // Nothing in this class passes the alignment on to the picture box, so
                    // consumers must read it from this property.
                    imageAlign = value;
                    this.OnPropertiesChanged(new System.ComponentModel.PropertyChangedEventArgs("Alignment"));
                }
            }
        }
    }
}
