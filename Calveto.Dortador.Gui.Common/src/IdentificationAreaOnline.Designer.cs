using System.Drawing;
using System.Windows.Forms;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.StandardControls;

namespace Calveto.Dortador.Gui.Common
{
    public partial class IdentificationAreaOnline : IdentificationAreaBase
    {
        #region Component Designer generated code
        /// <summary> 
        /// Clean up resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the contents of this method with the code
        /// editor - use the designer instead.
        /// </summary>
        void InitializeComponent()
        {
            this.labelDeviceName = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.panelDevInfo = new PrireLin.Frameworks.GUIBase.DataPathPanel();
            this.labelDeviceTag = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.labelDescription = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.panelDiagOverview = new PrireLin.Frameworks.GUIBase.DataPathPanel();
            this.labelSerialNumber = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.panelContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelDeviceName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelDevInfo)).BeginInit();
            this.panelDevInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelDeviceTag)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelDiagOverview)).BeginInit();
            this.panelDiagOverview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelSerialNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // panelContent
            // 
            this.panelContent.AutoSize = true;
            this.panelContent.Controls.Add(this.panelDiagOverview);
            this.panelContent.Controls.Add(this.panelDevInfo);
            this.panelContent.Location = new System.Drawing.Point(108, 15);
            this.panelContent.MinimumSize = new System.Drawing.Size(540, 0);
            this.panelContent.Size = new System.Drawing.Size(744, 47);
            // 
            // labelDeviceName
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.labelDeviceName, true);
            this.labelDeviceName.AutoSize = true;
            this.labelDeviceName.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Dap.DeviceType");
            this.labelDeviceName.DataPathValid = true;
            this.labelDeviceName.DataStatePreset = PrireLin.Frameworks.GUIBase.DataStatePreset.Automatic;
            this.labelDeviceName.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDeviceName.LabelOptions.Size = new System.Drawing.Size(212, 13);
            this.labelDeviceName.LabelSettings.Width = 120;
            this.labelDeviceName.Location = new System.Drawing.Point(0, 0);
            this.labelDeviceName.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelDeviceName.Name = "labelDeviceName";
            this.labelDeviceName.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.labelDeviceName.Size = new System.Drawing.Size(340, 13);
            this.labelDeviceName.TabIndex = 1;
            // 
            // panelDevInfo
            // 
            this.panelDevInfo.AutoSize = true;
            this.panelDevInfo.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Height;
            this.panelDevInfo.Controls.Add(this.labelDeviceTag);
            this.panelDevInfo.Controls.Add(this.labelDescription);
            this.panelDevInfo.Controls.Add(this.labelDeviceName);
            this.panelDevInfo.Location = new System.Drawing.Point(0, 0);
            this.panelDevInfo.Name = "panelDevInfo";
            this.panelDevInfo.Size = new System.Drawing.Size(340, 47);
            this.panelDevInfo.TabIndex = 2;
            // 
            // labelDeviceTag
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.labelDeviceTag, true);
            this.labelDeviceTag.AutoSize = true;
            this.labelDeviceTag.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("ProfinetAddress.NameOfStation");
            this.labelDeviceTag.DataPathValid = true;
            this.labelDeviceTag.DataStatePreset = PrireLin.Frameworks.GUIBase.DataStatePreset.Automatic;
            this.labelDeviceTag.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDeviceTag.LabelOptions.Size = new System.Drawing.Size(212, 13);
            this.labelDeviceTag.LabelSettings.Width = 120;
            this.labelDeviceTag.Location = new System.Drawing.Point(0, 34);
            this.labelDeviceTag.Name = "labelDeviceTag";
            this.labelDeviceTag.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.labelDeviceTag.Size = new System.Drawing.Size(340, 13);
            this.labelDeviceTag.TabIndex = 3;
            // 
            // labelDescription
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.labelDescription, true);
            this.labelDescription.AutoSize = true;
            this.labelDescription.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DeviceTypeInformation.Description");
            this.labelDescription.DataPathValid = true;
            this.labelDescription.DataStatePreset = PrireLin.Frameworks.GUIBase.DataStatePreset.Automatic;
            this.labelDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDescription.LabelOptions.Size = new System.Drawing.Size(212, 13);
            this.labelDescription.LabelSettings.Width = 120;
            this.labelDescription.Location = new System.Drawing.Point(0, 17);
            this.labelDescription.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.labelDescription.Size = new System.Drawing.Size(340, 13);
            this.labelDescription.TabIndex = 2;
            // 
            // panelDiagOverview
            // 
            this.panelDiagOverview.AutoSize = true;
            this.panelDiagOverview.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Height;
            this.panelDiagOverview.Controls.Add(this.labelSerialNumber);
            this.panelDiagOverview.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelDiagOverview.Location = new System.Drawing.Point(380, 0);
            this.panelDiagOverview.Margin = new System.Windows.Forms.Padding(380, 0, 0, 0);
            this.panelDiagOverview.Name = "panelDiagOverview";
            this.panelDiagOverview.Size = new System.Drawing.Size(364, 33);
            this.panelDiagOverview.TabIndex = 3;
            // 
            // labelSerialNumber
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.labelSerialNumber, true);
            this.labelSerialNumber.AutoSize = true;
            this.labelSerialNumber.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Dap.IaM.IaM0.Serial");
            this.labelSerialNumber.DataPathValid = true;
            this.labelSerialNumber.DataStatePreset = PrireLin.Frameworks.GUIBase.DataStatePreset.Automatic;
            this.labelSerialNumber.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSerialNumber.LabelOptions.Size = new System.Drawing.Size(236, 13);
            this.labelSerialNumber.LabelSettings.Width = 120;
            this.labelSerialNumber.Location = new System.Drawing.Point(0, 0);
            this.labelSerialNumber.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelSerialNumber.Name = "labelSerialNumber";
            this.labelSerialNumber.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.labelSerialNumber.Size = new System.Drawing.Size(364, 13);
            this.labelSerialNumber.TabIndex = 9;
            // 
            // IdentificationAreaOnline
            // 
            this.Name = "IdentificationAreaOnline";
            this.Size = new System.Drawing.Size(960, 78);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelDeviceName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelDevInfo)).EndInit();
            this.panelDevInfo.ResumeLayout(false);
            this.panelDevInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelDeviceTag)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelDiagOverview)).EndInit();
            this.panelDiagOverview.ResumeLayout(false);
            this.panelDiagOverview.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelSerialNumber)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    
        private System.ComponentModel.IContainer components = null;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelDeviceName;
        private PrireLin.Frameworks.GUIBase.DataPathPanel panelDevInfo;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelDeviceTag;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelDescription;
        private PrireLin.Frameworks.GUIBase.DataPathPanel panelDiagOverview;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelSerialNumber;
    }
}
