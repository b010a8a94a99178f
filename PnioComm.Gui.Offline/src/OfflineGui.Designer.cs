namespace PnioComm.Gui.Offline
{
    partial class OfflineGui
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
            this.identificationArea = new PnioComm.Shared.Controls.IdentificationAreaOffline();
            this.gridDtmList = new IxmeLix.GridControl.Controls.Grid.DataGridControl();
            this.panelIdentificationArea.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelActionArea.SuspendLayout();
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
            this.panelContent.Controls.Add(this.gridDtmList);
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
            // gridDtmList
            // 
            this.gridDtmList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridDtmList.Name = "gridDtmList";
            this.gridDtmList.TabIndex = 0;
            // 
            // OfflineGui
            // 
            this.Name = "OfflineGui";
            this.Size = new System.Drawing.Size(1024, 640);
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
        private PnioComm.Shared.Controls.IdentificationAreaOffline identificationArea;
        private IxmeLix.GridControl.Controls.Grid.DataGridControl gridDtmList;
    }
}
