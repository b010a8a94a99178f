namespace PrireLin.Frameworks.GUIBase.StandardControls
{
    partial class FloatTextbox
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private PrireLin.Components.GUI.NativeControls.AdvancedTextBox textboxValue;
        

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.textboxValue = new PrireLin.Components.GUI.NativeControls.AdvancedTextBox();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // textboxValue
            // 
            this.textboxValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.textboxValue.Location = new System.Drawing.Point(0, 0);
            this.textboxValue.Margin = new System.Windows.Forms.Padding(0);
            this.textboxValue.Name = "textboxValue";
            this.textboxValue.Size = new System.Drawing.Size(434, 20);
            this.textboxValue.TabIndex = 0;
            this.textboxValue.Text = "";
            this.textboxValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // FloatTextbox
            // 
            this.Controls.Add(this.textboxValue);
            this.Name = "FloatTextbox";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
