/*
 * Shows a device identification header with three bound labels (device ID, description and tag) in
 * one column and a diagnosis status picture in a second column. After base initialization, it
 * loads the device and company images from resources. HideOverallStatus collapses the second
 * column for callers that do not want the status shown.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PrireLin.Components.GUI.NativeControls;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.StandardControls;

namespace RalveZo.Gui.Online
{
    [ToolboxItem(true)]
    public partial class IdentificationAreaOnline : IdentificationAreaBase
    {
        /// ----------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the IdentificationAreaOnline class.
        /// </summary>
        /// ----------------------------------------------------------------------
        public IdentificationAreaOnline()
            : base()
        {
            InitializeComponent();
        }

        /// ----------------------------------------------------------------------
        /// <summary>
        /// Sets the device and company images after initialization.
        /// </summary>
        /// ----------------------------------------------------------------------
        protected override void OnInitialize()
        {
            base.OnInitialize();

            DeviceImage = resourceManager.GetImage("PrireLin.CommonImages", "FieldConnex.IdentificationAreaImage");
            CompanyImage = resourceManager.GetImage("PrireLin.CommonImages", "IxdeVio.IdentificationAreaImage");
        }

        public void HideOverallStatus()
        {
            // Marking the data path invalid detaches the picture from its status parameter.
            this.pictureDeviceDiagnosis.DataPathValid = false;
            this.panel2ndColumn.Visible = false;
            // The designer gives the first column a 192 px right margin, which reserves room for
            // the second column. The first column's 458 px plus 192 px equals the content panel's
            // 650 px maximum width, so clearing the margin lets the labels use that space.
            this.panel1stColumn.Margin = Padding.Empty;
        }
    }
}
