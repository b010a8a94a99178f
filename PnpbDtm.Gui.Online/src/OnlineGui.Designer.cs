namespace PnpbDtm.Gui.Online
{
    partial class OnlineGui
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.actionArea = new PrireLin.Frameworks.GUIBase.StandardControls.ActionArea();
            this.identificationArea = new PnpbDtm.Gui.Common.IdentificationAreaOnline();
            this.tabcontrolOnline = new System.Windows.Forms.TabControl();
            this.tabpageGateway = new System.Windows.Forms.TabPage();
            this.checkboxLocate = new PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox();
            this.labelPnioTag = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.labelFirmwareRevision = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.labelIpAddress = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.labelMrpDomain = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.lldpTable = new PnpbDtm.Gui.Online.LldpTable();
            this.panelIdentificationArea.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelActionArea.SuspendLayout();
            this.tabcontrolOnline.SuspendLayout();
            this.tabpageGateway.SuspendLayout();
            this.SuspendLayout();
            // 
            // interactionManager
            // 
            this.interactionManager.DefaultControl = ((PrireLin.Components.GUI.NativeControls.IDialogActionExecuter)(this.actionArea));
            // 
            // panelIdentificationArea
            // 
            this.panelIdentificationArea.AutoSize = true;
            this.panelIdentificationArea.Controls.Add(this.identificationArea);
            this.panelIdentificationArea.Size = new System.Drawing.Size(1024, 64);
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.tabcontrolOnline);
            this.panelContent.Padding = new System.Windows.Forms.Padding(3);
            this.panelContent.Size = new System.Drawing.Size(1024, 500);
            // 
            // panelActionArea
            // 
            this.panelActionArea.AutoSize = true;
            this.panelActionArea.Controls.Add(this.actionArea);
            this.panelActionArea.Size = new System.Drawing.Size(1024, 45);
            // 
            // actionArea
            // 
            this.actionArea.ButtonSet = PrireLin.Frameworks.GUIBase.StandardControls.ButtonSet.OkCancelApply;
            this.actionArea.ButtonSize = new System.Drawing.Size(100, 23);
            this.actionArea.CancelButton = PrireLin.Frameworks.GUIBase.SessionAction.Cancel;
            this.actionArea.DefaultButton = PrireLin.Frameworks.GUIBase.SessionAction.Ok;
            this.actionArea.Dock = System.Windows.Forms.DockStyle.Top;
            this.guiManager.SetManagedByGuiFramework(this.actionArea, true);
            this.actionArea.Name = "actionArea";
            // 
            // identificationArea
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.identificationArea, true);
            this.identificationArea.AutoSize = true;
            this.identificationArea.Dock = System.Windows.Forms.DockStyle.Top;
            this.guiManager.SetManagedByGuiFramework(this.identificationArea, true);
            this.identificationArea.Name = "identificationArea";
            this.identificationArea.Size = new System.Drawing.Size(1024, 64);
            this.identificationArea.TabIndex = 0;
            // 
            // tabcontrolOnline
            // 
            this.tabcontrolOnline.Controls.Add(this.tabpageGateway);
            this.tabcontrolOnline.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabcontrolOnline.Name = "tabcontrolOnline";
            this.tabcontrolOnline.TabIndex = 0;
            // 
            // tabpageGateway
            // 
            this.tabpageGateway.Controls.Add(this.lldpTable);
            this.tabpageGateway.Controls.Add(this.labelMrpDomain);
            this.tabpageGateway.Controls.Add(this.labelIpAddress);
            this.tabpageGateway.Controls.Add(this.labelFirmwareRevision);
            this.tabpageGateway.Controls.Add(this.labelPnioTag);
            this.tabpageGateway.Controls.Add(this.checkboxLocate);
            this.tabpageGateway.Name = "tabpageGateway";
            this.tabpageGateway.Padding = new System.Windows.Forms.Padding(3);
            this.tabpageGateway.Text = "Gateway";
            // 
            // checkboxLocate
            // 
            this.checkboxLocate.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Dap.LocateDevice");
            this.checkboxLocate.DataPathValid = true;
            this.checkboxLocate.Dock = System.Windows.Forms.DockStyle.Top;
            this.guiManager.SetManagedByGuiFramework(this.checkboxLocate, true);
            this.checkboxLocate.Name = "checkboxLocate";
            // 
            // labelPnioTag
            // 
            this.labelPnioTag.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Dap.PnioTag");
            this.labelPnioTag.DataPathValid = true;
            this.labelPnioTag.Dock = System.Windows.Forms.DockStyle.Top;
            this.guiManager.SetManagedByGuiFramework(this.labelPnioTag, true);
            this.labelPnioTag.Name = "labelPnioTag";
            // 
            // labelFirmwareRevision
            // 
            this.labelFirmwareRevision.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Dap.CombinedFirmwareRevision");
            this.labelFirmwareRevision.DataPathValid = true;
            this.labelFirmwareRevision.Dock = System.Windows.Forms.DockStyle.Top;
            this.guiManager.SetManagedByGuiFramework(this.labelFirmwareRevision, true);
            this.labelFirmwareRevision.Name = "labelFirmwareRevision";
            // 
            // labelIpAddress
            // 
            this.labelIpAddress.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Dap.NetworkSettings.IpAddress");
            this.labelIpAddress.DataPathValid = true;
            this.labelIpAddress.Dock = System.Windows.Forms.DockStyle.Top;
            this.guiManager.SetManagedByGuiFramework(this.labelIpAddress, true);
            this.labelIpAddress.Name = "labelIpAddress";
            // 
            // labelMrpDomain
            // 
            this.labelMrpDomain.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Dap.MrpDomain");
            this.labelMrpDomain.DataPathValid = true;
            this.labelMrpDomain.Dock = System.Windows.Forms.DockStyle.Top;
            this.guiManager.SetManagedByGuiFramework(this.labelMrpDomain, true);
            this.labelMrpDomain.Name = "labelMrpDomain";
            // 
            // lldpTable
            // 
            this.lldpTable.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Dap.LldpInfo");
            this.lldpTable.DataPathValid = true;
            this.lldpTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.guiManager.SetManagedByGuiFramework(this.lldpTable, true);
            this.lldpTable.Name = "lldpTable";
            // 
            // OnlineGui
            // 
            this.Name = "OnlineGui";
            this.Size = new System.Drawing.Size(1024, 640);
            this.tabpageGateway.ResumeLayout(false);
            this.tabcontrolOnline.ResumeLayout(false);
            this.panelIdentificationArea.ResumeLayout(false);
            this.panelIdentificationArea.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.panelActionArea.ResumeLayout(false);
            this.panelActionArea.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        protected PrireLin.Frameworks.GUIBase.StandardControls.ActionArea actionArea;
        private PnpbDtm.Gui.Common.IdentificationAreaOnline identificationArea;
        private System.Windows.Forms.TabControl tabcontrolOnline;
        private System.Windows.Forms.TabPage tabpageGateway;
        protected PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox checkboxLocate;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelPnioTag;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelFirmwareRevision;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelIpAddress;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelMrpDomain;
        private PnpbDtm.Gui.Online.LldpTable lldpTable;
    }
}
