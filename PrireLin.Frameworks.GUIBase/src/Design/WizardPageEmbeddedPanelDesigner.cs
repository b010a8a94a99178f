/*
 * Designer for a wizard page's embedded panel. It accepts a parent only when that parent's
 * designer is a WizardDesigner, and it shows its selection as visible but locked to its container,
 * without move or resize handles.
 */
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.Design;

namespace PrireLin.Frameworks.GUIBase.Design
{
    public class WizardPageEmbeddedPanelDesigner : EmbeddedPanelHostDesigner
    {
        public WizardPageEmbeddedPanelDesigner() : base()
        {
        }

        #region implementation of overrides
        public override bool CanBeParentedTo(IDesigner parentDesigner)
        {
            return (parentDesigner is WizardDesigner);
        }

        public override SelectionRules SelectionRules
        {
            get { return SelectionRules.Visible | SelectionRules.Locked; }
        }
        #endregion
    }
}
