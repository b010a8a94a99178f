using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.StandardControls.Wizard;
using PrireLin.Frameworks.GUIBase.Design;


namespace PrireLin.Frameworks.GUIBase.Design
{
    /// <summary>
    /// Designer for the wizard page.
    /// </summary>

    class WizardPageDesigner : ScrollableControlDesigner
    {
        /// <summary>
        /// Linked wizard page containing this designer
        /// </summary>
        private WizardPage wizardPage;

        /// <summary>
        /// Called during object creation.
        /// </summary>
        /// <param name="component"></param>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            // The cast gives null for other components, and painting then does nothing.
            this.wizardPage = component as WizardPage;
        }

        /// <summary>
        /// Determines if the component associated with this designer can be parented
        /// to the specified designer.
        /// </summary>
        /// <param name="parentDesigner">Parent designer to check</param>
        /// <returns>true when the component associated with this designer can be parent to the 'parentDesigner'.</returns>
        public override bool CanBeParentedTo(IDesigner parentDesigner)
        {
            // A page can only be dropped onto a wizard's design surface, never onto a form
            // directly.
            return parentDesigner is WizardDesigner;
        }

        /// <summary>
        /// Get the selction rules for the wizard page 
        /// </summary>
        public override SelectionRules SelectionRules
        {
            get
            {
                // Locked keeps the designer from moving or resizing the page, because the wizard
                // decides where it goes.
                return SelectionRules.Visible | SelectionRules.Locked;
            }
        }

        /// <summary>
        /// Paints an overlay for the design control
        /// </summary>
        /// <param name="pe">Paint event arguments</param>
        protected override void OnPaintAdornments(PaintEventArgs pe)
        {
            // Paint border around Wizard page client area
            if (this.wizardPage != null)
            {
                Pen d;
                // The dash colour contrasts with the page: light on dark backgrounds and dark on
                // light ones.
                if (wizardPage.BackColor.GetBrightness() < 0.5)
                    d = new Pen(ControlPaint.Light(wizardPage.BackColor), 1);
                else
                    d = new Pen(ControlPaint.Dark(wizardPage.BackColor), 1);
                d.DashStyle = DashStyle.Dash;

                // The rectangle is 1 pixel smaller than the page, so the right and bottom edges
                // stay inside the client area; a 200x100 page draws 0..199 by 0..99.
                pe.Graphics.DrawRectangle(d, 0, 0, wizardPage.Width - 1, wizardPage.Height - 1);
            }
        }
    }
}
