namespace PWTopologyScan.Forms
{
    partial class frmEditAssigmentList
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEditAssigmentList));
            this.panelButtonsBottom = new System.Windows.Forms.Panel();
            this.btOk = new IxmeLix5.ButtonLibrary.CommandButton();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.panelButtonsTop = new System.Windows.Forms.Panel();
            this.btDelete = new System.Windows.Forms.Button();
            this.imgLstSemantic = new System.Windows.Forms.ImageList(this.components);
            this.panelButtonsBottom.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.panelButtonsTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelButtonsBottom
            // 
            this.panelButtonsBottom.Controls.Add(this.btOk);
            this.panelButtonsBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtonsBottom.Location = new System.Drawing.Point(0, 233);
            this.panelButtonsBottom.Name = "panelButtonsBottom";
            this.panelButtonsBottom.Size = new System.Drawing.Size(495, 33);
            this.panelButtonsBottom.TabIndex = 8;
            // 
            // btOk
            // 
            this.btOk.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btOk.Location = new System.Drawing.Point(369, 6);
            this.btOk.Name = "btOk";
            this.btOk.Size = new System.Drawing.Size(123, 22);
            this.btOk.TabIndex = 2;
            this.btOk.Text = "&Close";
            this.btOk.UseVisualStyleBackColor = true;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.panelButtonsTop);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.panelButtonsBottom);
            this.splitContainer.Size = new System.Drawing.Size(495, 513);
            this.splitContainer.SplitterDistance = 243;
            this.splitContainer.TabIndex = 2;
            // 
            // panelButtonsTop
            // 
            this.panelButtonsTop.Controls.Add(this.btDelete);
            this.panelButtonsTop.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtonsTop.Location = new System.Drawing.Point(0, 210);
            this.panelButtonsTop.Name = "panelButtonsTop";
            this.panelButtonsTop.Size = new System.Drawing.Size(495, 33);
            this.panelButtonsTop.TabIndex = 6;
            // 
            // btDelete
            // 
            this.btDelete.Enabled = false;
            this.btDelete.Location = new System.Drawing.Point(369, 6);
            this.btDelete.Name = "btDelete";
            this.btDelete.Size = new System.Drawing.Size(123, 22);
            this.btDelete.TabIndex = 0;
            this.btDelete.Text = "Delete device type";
            this.btDelete.UseVisualStyleBackColor = true;
            this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
            // 
            // imgLstSemantic
            // 
            this.imgLstSemantic.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLstSemantic.ImageStream")));
            this.imgLstSemantic.TransparentColor = System.Drawing.Color.Transparent;
            this.imgLstSemantic.Images.SetKeyName(0, "SEMANTIC_INFO.png");
            this.imgLstSemantic.Images.SetKeyName(1, "SEMANTIC_NOMATCH.png");
            this.imgLstSemantic.Images.SetKeyName(2, "SEMANTIC_MATCH.png");
            this.imgLstSemantic.Images.SetKeyName(3, "SEMANTIC_NOTAPPLICABLE.png");
            this.imgLstSemantic.Images.SetKeyName(4, "SEMANTIC_NOTAVAILBLE.png");
            // 
            // frmEditAssigmentList
            // 
            this.AcceptButton = this.btOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.btOk;
            this.ClientSize = new System.Drawing.Size(495, 513);
            this.ControlBox = false;
            this.Controls.Add(this.splitContainer);
            this.Name = "frmEditAssigmentList";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Edit Assignment list";
            this.panelButtonsBottom.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.panelButtonsTop.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
