/*
 * Offline identification header: its designer-built labels show the device type, description and
 * station name by data path, and the device and company images load when the control initializes.
 */
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Frameworks.GUIBase.BaseControls;

namespace Calveto.Dortador.Gui.Common
{
    [System.ComponentModel.ToolboxItem(true)]
    public partial class IdentificationAreaOffline : IdentificationAreaBase
    {
        public IdentificationAreaOffline()
            : base()
        {
            // Builds the three labels inside the base class's panelContent.
            InitializeComponent();
        }

        #region Overrides of ManagedControlBase

        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.DeviceImage = resourceManager.GetImage("PrireLin.CommonImages", "FieldConnex.IdentificationAreaImage");
            this.CompanyImage = resourceManager.GetImage("PrireLin.CommonImages", "DordevelAndQuadalio.IdentificationAreaImage");
        }

        #endregion
    }
}
