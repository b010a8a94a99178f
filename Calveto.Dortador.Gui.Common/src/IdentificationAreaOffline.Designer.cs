using PrireLin.Frameworks.GUIBase.StandardControls;

namespace Calveto.Dortador.Gui.Common
{
    public partial class IdentificationAreaOffline
    {
        #region Component Designer generated code

        /// <summary> 
        /// Clean up resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Forms Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the contents of this method with the code
        /// editor - use the designer instead.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelDeviceName = new UniversalLabel();
            this.labelDeviceDescription = new UniversalLabel();
            this.labelDeviceTag = new UniversalLabel();
            this.panelContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelDeviceName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelDeviceDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelDeviceTag)).BeginInit();
            this.SuspendLayout();
            // 
            // panelContent
            // 
            this.panelContent.AutoSize = true;
            this.panelContent.Controls.Add(this.labelDeviceTag);
            this.panelContent.Controls.Add(this.labelDeviceDescription);
            this.panelContent.Controls.Add(this.labelDeviceName);
            this.panelContent.Location = new System.Drawing.Point(108, 27);
            this.panelContent.MinimumSize = new System.Drawing.Size(250, 0);
            this.panelContent.Size = new System.Drawing.Size(520, 56);
            // 
            // labelDeviceName
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.labelDeviceName, true);
            this.labelDeviceName.AutoSize = true;
            this.labelDeviceName.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DeviceType");
            this.labelDeviceName.DataPathValid = true;
            this.labelDeviceName.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDeviceName.LabelOptions.Size = new System.Drawing.Size(338, 13);
            this.labelDeviceName.Location = new System.Drawing.Point(0, 0);
            this.labelDeviceName.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelDeviceName.Name = "labelDeviceName";
            this.labelDeviceName.Size = new System.Drawing.Size(520, 16);
            this.labelDeviceName.TabIndex = 0;
            // 
            // labelDeviceDescription
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.labelDeviceDescription, true);
            this.labelDeviceDescription.AutoSize = true;
            this.labelDeviceDescription.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DeviceTypeInformation.Description");
            this.labelDeviceDescription.DataPathValid = true;
            this.labelDeviceDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDeviceDescription.LabelOptions.Size = new System.Drawing.Size(338, 13);
            this.labelDeviceDescription.Location = new System.Drawing.Point(0, 20);
            this.labelDeviceDescription.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelDeviceDescription.Name = "labelDeviceDescription";
            this.labelDeviceDescription.Size = new System.Drawing.Size(520, 16);
            this.labelDeviceDescription.TabIndex = 1;
            // 
            // labelDeviceTag
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.labelDeviceTag, true);
            this.labelDeviceTag.AutoSize = true;
            this.labelDeviceTag.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("ProfinetAddress.NameOfStation");
            this.labelDeviceTag.DataPathValid = true;
            this.labelDeviceTag.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDeviceTag.LabelOptions.Size = new System.Drawing.Size(338, 13);
            this.labelDeviceTag.Location = new System.Drawing.Point(0, 40);
            this.labelDeviceTag.Name = "labelDeviceTag";
            this.labelDeviceTag.Size = new System.Drawing.Size(520, 16);
            this.labelDeviceTag.TabIndex = 2;
            // 
            // IdentificationAreaOffline
            // 
            this.Name = "IdentificationAreaOffline";
            this.Size = new System.Drawing.Size(736, 111);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelDeviceName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelDeviceDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelDeviceTag)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion
    
        private System.ComponentModel.IContainer components = null;
        private UniversalLabel labelDeviceName;
        private UniversalLabel labelDeviceDescription;
        private UniversalLabel labelDeviceTag;
    }
}
