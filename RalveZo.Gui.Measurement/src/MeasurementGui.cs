/*
 * Builds an online measurement screen on BaseForm. InitializeComponent creates an identification
 * area, a channel overview grid and an OK/Cancel action area, and places each one into a panel
 * that BaseForm provides. It also marks each of them as managed by the GUI framework through
 * guiManager. Layout stays suspended until all of them are placed.
 */
namespace RalveZo.Gui.Measurement
{
    using PrireLin.Frameworks.GUIBase.BaseControls;
    using System.Windows.Forms;

    /// <summary>
    /// Measurement view with identification area, channel overview and action area.
    /// </summary>
    public class MeasurementGui : BaseForm
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MeasurementGui()
        {
            // Builds the child controls and attaches them to the panels inherited from BaseForm,
            // so those panels and the guiManager already exist at this point.
            this.InitializeComponent();
        }

        /// <summary>
        /// Disposes all used resources
        /// </summary>
        /// <param name="disposing">true, if unmanaged and managed resources should be freed; otherwise false</param>
        protected override void Dispose(bool disposing)
        {
            // components is only set when the designer adds a container, so it can be null.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            // Called whether or not disposing is true, so BaseForm's own cleanup runs on both
            // paths.
            base.Dispose(disposing);
        }

        #region Designer

        /// <summary>
        /// Layout is suspended until every control is added and sized, then resumed once.
        /// </summary>
        private void InitializeComponent()
        {
            this.identificationAreaOnline = new RalveZo.Gui.Online.IdentificationAreaOnline();
            this.actionArea = new PrireLin.Frameworks.GUIBase.StandardControls.ActionArea();
            this.channelOverviewGrid1 = new RalveZo.Gui.Online.ChannelOverviewGrid();
            this.panelIdentificationArea.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelActionArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.channelOverviewGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // guiManager
            //
            this.guiManager.ApplicationType_ = PrireLin.Frameworks.GUIBase.ApplicationType.OnlineApplication;
            // 
            // messageArea
            // 
            this.messageArea.BlendControl = this.identificationAreaOnline;
            // 
            // panelIdentificationArea
            // 
            this.panelIdentificationArea.AutoSize = true;
            this.panelIdentificationArea.Controls.Add(this.identificationAreaOnline);
            this.panelIdentificationArea.Size = new System.Drawing.Size(1024, 58);
            // 
            // panelUserToolbar
            // 
            this.panelUserToolbar.Size = new System.Drawing.Size(935, 25);
            // 
            // panelContent
            // 
            this.panelContent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelContent.Controls.Add(this.channelOverviewGrid1);
            this.panelContent.Location = new System.Drawing.Point(0, 93);
            this.panelContent.Size = new System.Drawing.Size(1024, 607);
            // 
            // panelActionArea
            // 
            this.panelActionArea.AutoSize = true;
            this.panelActionArea.Controls.Add(this.actionArea);
            this.panelActionArea.Location = new System.Drawing.Point(0, 700);
            this.panelActionArea.Size = new System.Drawing.Size(1024, 45);
            // 
            // codiaTooltip
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.identificationAreaOnline, true);
            // 
            // identificationAreaOnline
            //             
            this.identificationAreaOnline.AutoSize = true;
            this.identificationAreaOnline.BackColor = System.Drawing.Color.White;
            this.identificationAreaOnline.Dock = System.Windows.Forms.DockStyle.Top;
            this.identificationAreaOnline.Location = new System.Drawing.Point(0, 0);
            this.guiManager.SetManagedByGuiFramework(this.identificationAreaOnline, true);
            this.identificationAreaOnline.Name = "identificationAreaOnline";
            this.identificationAreaOnline.Size = new System.Drawing.Size(1024, 58);
            this.identificationAreaOnline.TabIndex = 0;
            // 
            // actionArea
            // 
            this.actionArea.ButtonSet = PrireLin.Frameworks.GUIBase.StandardControls.ButtonSet.OkCancel;
            this.actionArea.ButtonSize = new System.Drawing.Size(100, 23);
            this.actionArea.Dock = System.Windows.Forms.DockStyle.Top;
            this.actionArea.Location = new System.Drawing.Point(0, 0);
            this.guiManager.SetManagedByGuiFramework(this.actionArea, true);
            this.actionArea.Name = "actionArea";
            this.actionArea.Size = new System.Drawing.Size(1024, 45);
            this.actionArea.TabIndex = 0;
            // 
            // codiaTooltip
            //             
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.channelOverviewGrid1, true);
            // 
            // channelOverviewGrid1
            // 
            this.channelOverviewGrid1.AutoSize = true;
            this.channelOverviewGrid1.DataPathValid = true;
            this.channelOverviewGrid1.Location = new System.Drawing.Point(8, 8);
            this.guiManager.SetManagedByGuiFramework(this.channelOverviewGrid1, true);
            this.channelOverviewGrid1.Name = "channelOverviewGrid1";
            this.channelOverviewGrid1.Size = new System.Drawing.Size(584, 146);
            this.channelOverviewGrid1.StatusColumnVisible = true;
            this.channelOverviewGrid1.TabIndex = 0;
            // 
            // MeasurementGui
            // 
            this.Name = "MeasurementGui";
            this.panelIdentificationArea.ResumeLayout(false);
            this.panelIdentificationArea.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.panelActionArea.ResumeLayout(false);
            this.panelActionArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.channelOverviewGrid1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Docked at the top of panelIdentificationArea; the message area uses it as its blend
        /// control.
        /// </summary>
        private RalveZo.Gui.Online.IdentificationAreaOnline identificationAreaOnline;
        /// <summary>
        /// Shows the OK/Cancel button set, with buttons 100 by 23 pixels.
        /// </summary>
        private PrireLin.Frameworks.GUIBase.StandardControls.ActionArea actionArea;
        /// <summary>
        /// Placed at 8, 8 inside panelContent, with its status column shown.
        /// </summary>
        private RalveZo.Gui.Online.ChannelOverviewGrid channelOverviewGrid1;
        private System.ComponentModel.IContainer components = null;
        #endregion
    }
}
