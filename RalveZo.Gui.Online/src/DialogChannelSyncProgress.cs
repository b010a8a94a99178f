/*
 * Shows a busy indicator: an animated image docked at the top with a text label docked below it.
 * Callers set the label through Message. When the base dialog initializes, OnInitialize reads the
 * animation bytes from the resource manager and installs them in the picture box. The designer
 * sizes the control to 400x160 with 8 px padding, so the image and label share a 384 px content
 * width.
 */
using System;
using System.Windows.Forms;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Frameworks.GUIBase.StandardControls;
using PrireLin.Components.GUI.NativeControls.MessageArea;
using PrireLin.Frameworks.GUIBase;
using System.IO;
using System.Drawing;

namespace RalveZo.Gui.Online
{
	public partial class DialogChannelSyncProgress : CustomManagedDialogTemplate
	{
        /**********************************************************************
        Properties
        **********************************************************************/

        #region ● Properties

        public string Message
        {
            get
            {
                return labelText.Text;
            }
            // Setting replaces the label text. The label auto-sizes in both directions and is
            // docked under the 92 px image, so longer text makes it taller rather than clipping
            // it.
            set
            {
                labelText.Text = value;
            }
        }

        #endregion

        /**********************************************************************
        Constructor & Destructor
        **********************************************************************/

        #region ● Constructor & Destructor

		/// ----------------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="DialogChannelSyncProgress" /> class.
		/// </summary>
		/// ----------------------------------------------------------------------
		public DialogChannelSyncProgress()
			: base()
		{
			InitializeComponent();
		}
		#endregion

        /**********************************************************************
        Helper
        **********************************************************************/

        #region ● Helper

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The resource object is cast directly to byte[], so the lookup must return raw bytes,
            // or the cast throws. The bytes are wrapped in a MemoryStream because APNG is
            // constructed from a stream here.
            this.apngPictureBox.Image = new APNG(new MemoryStream((byte[])base.ResourceManager.GetObject("PrireLin.CommonImages", "Progress.SpinnerAnimation.56px", "16b89e0f-2148-4c61-bde8-a1a7333ad7ce")));
        }

        #endregion
    }
}
