/*
 * Offline identification area: three labels bound to static device data paths, plus device and
 * company images loaded from a shared image resource set when the control is initialized.
 */
#region using ...

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.DataTypeAdapters;

#endregion

namespace RalveZo.Gui.Offline {
    [ToolboxItem(true)]
    public partial class IdentificationAreaOffline : IdentificationAreaBase {
        public IdentificationAreaOffline() {
            InitializeComponent();
        }

        #region Overrides
        protected override void OnInitialize() {
            base.OnInitialize();

            // Both images are looked up by key in the same resource set, after base initialization
            // has run.
            this.DeviceImage = this.resourceManager.GetImage("PrireLin.CommonImages", "FieldConnex.IdentificationAreaImage");
            this.CompanyImage = this.resourceManager.GetImage("PrireLin.CommonImages", "PepperlAndFuchs.IdentificationAreaImage");
        }
        #endregion
    }
}
