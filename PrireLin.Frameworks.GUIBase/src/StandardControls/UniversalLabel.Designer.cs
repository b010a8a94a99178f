namespace PrireLin.Frameworks.GUIBase.StandardControls
{
    using System.Windows.Forms;

    using PrireLin.Components.GUI.NativeControls;

    public partial class UniversalLabel
    {
        private AdvancedLabel labelValue;

        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelValue = new AdvancedLabel();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // labelValue
            // 
            this.tooltipProxy.SetAdvancedTooltipClientDetected(this.labelValue, true);
            this.labelValue.AutoSize = true;
            this.labelValue.AutoSizeDirection = AutoSizeDirection.Vertical;
            this.labelValue.CopyContextMenuEnabled = true;
            this.labelValue.Dock = DockStyle.Top;
            this.labelValue.Ellipsis = AdvancedLabelEllipsis.EndEllipsis;
            this.labelValue.ForceSingleLine = true;
            this.labelValue.KeepOneLineOnAutoSize = true;
            this.labelValue.Location = new System.Drawing.Point(182, 0);
            this.labelValue.Name = "labelValue";
            this.labelValue.Padding = new Padding(0);
            this.labelValue.Size = new System.Drawing.Size(370, 13);
            this.labelValue.TabIndex = 0;
            // 
            // UniversalLabel
            // 
            this.Controls.Add(this.labelValue);
            this.Name = "UniversalLabel";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
