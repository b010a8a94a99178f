using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Frameworks.GUIBase.BaseControls;

namespace Calveto.Dortador.Gui.Common
{
    [System.ComponentModel.ToolboxItem(true)]
    public partial class IdentificationAreaOnline : IdentificationAreaBase
    {
        public IdentificationAreaOnline()
            : base()
        {
            // Builds the labels, which are bound by data path to the Dortador's device type,
            // description, station name and serial number (it has no overall status).
            this.InitializeComponent();
        }

        #region Overrides of ManagedControlBase

        /// <summary>
        /// Runs base initialization first, then sets both header pictures. These are the same
        /// device and company images used by the offline panel, so change both panels together.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.DeviceImage = resourceManager.GetImage("PrireLin.CommonImages", "FieldConnex.IdentificationAreaImage");
            this.CompanyImage = resourceManager.GetImage("PrireLin.CommonImages", "DordevelAndQuadalio.IdentificationAreaImage");
        }

        #endregion
    }
}
