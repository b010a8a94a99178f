/*
 * Holds the add-in's device assignment list in a WinForms dialog whose layout comes from
 * InitializeComponent. The constructor builds the layout, switches to the system menu font, takes
 * the list from the add-in and calls RefreshDeviceList only when the list has entries. Dispose
 * releases the language helper and the designer components together, and clears both references
 * whether or not it is disposing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IxmeLix5;
using IxmeLix5.ButtonLibrary;

namespace PWTopologyScan.Forms
{
    public partial class frmEditAssigmentList : Form
    {
        const string CCOL_SEMANTICID = "SEMANTICID";
        const string CCOL_SCANINFO = "SCANINFO";
        const string CCOL_DEVICEINFO = "DEVICEINFO";
        const string CCOL_DEVICEDTM = "DEVICEDTM";
        const string CCOL_MATCH = "MATCH";
        const string CCOL_SUPPORT = "SUPPORT";
        const string CSTYLE_NORMAL = "NORMAL";
        private PWBaseAddin.TopologyScan.Classes.clsDeviceAssignmentList m_DeviceAssignmentList;
        private IxmeLix5.clsControlLanguageHelper m_Language;
        private System.Windows.Forms.Panel panelButtonsBottom;
        private CommandButton btOk;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Panel panelButtonsTop;
        private System.Windows.Forms.Button btDelete;
        private System.Windows.Forms.ImageList imgLstSemantic;

        public frmEditAssigmentList(clsPWAddin addin)
        {
            this.InitializeComponent();
            // Because AutoScaleMode is Font, setting the menu font after InitializeComponent lets
            // the form rescale its designer layout to that font.
            this.Font = new Font(System.Windows.Forms.SystemInformation.MenuFont, System.Drawing.FontStyle.Regular);
            m_DeviceAssignmentList = addin.DeviceAssignmentList;
            // An empty assignment list skips RefreshDeviceList entirely.
            if (m_DeviceAssignmentList.List.Count > 0)
            {
                RefreshDeviceList();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // m_Language is only disposed on the disposing path, and only when components
                // exists, since this check sits inside that block.
                if (m_Language != null) m_Language.Dispose();
                components.Dispose();
            }
            // Both references are dropped on the finalizer path too, where nothing is disposed.
            m_DeviceAssignmentList = null;
            m_Language = null;
            base.Dispose(disposing);
        }

        private void RefreshDeviceList()
        {
        }

        private void RefreshSemanticList()
        {
        }

        private void gridData_RowColChange(object sender, EventArgs e)
        {
        }

        private void btDelete_Click(object sender, EventArgs e)
        {
        }
    }
}
