using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace PrireLin.Components.GUI.NativeControls.AdvancedTabControl.Design
{
    /// <summary>
    /// Designer of the tab controls: accepts only the tab page type of the control as child and
    /// adds a verb that creates a new page of that type.
    /// </summary>
    internal abstract class AdvancedTabControlDesignerBase : ParentControlDesigner
    {
        /// <summary>Gets the type of the tab pages the tab control takes.</summary>
        protected abstract Type SupportedTabPageType { get; }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                DesignerVerbCollection verbs = new DesignerVerbCollection();
                verbs.Add(new DesignerVerb("Add Tab Page", new EventHandler(OnAddTabPage)));
                return verbs;
            }
        }

        public override bool CanParent(Control control)
        {
            return SupportedTabPageType.IsInstanceOfType(control);
        }

        private void OnAddTabPage(object sender, EventArgs e)
        {
            IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
            if (host == null)
                return;
            AdvancedTabPageBase page = (AdvancedTabPageBase)host.CreateComponent(SupportedTabPageType);
            page.Text = page.Name;
            Control.Controls.Add(page);
        }
    }
}
