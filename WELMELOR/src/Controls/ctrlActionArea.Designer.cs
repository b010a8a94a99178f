namespace WELMELOR.Controls
{
	partial class ctrlActionArea
	{
		// Required designer variable.
		private System.ComponentModel.IContainer components;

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
			this.UnregisterEvents();
			this.m_StandardActions = null;
			this.m_CustomActions = null;

			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonBar = new IxmeLix5.ButtonLibrary.ButtonBar();
			this.SuspendLayout();
			// 
			// buttonBar
			// 
			this.buttonBar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.buttonBar.Location = new System.Drawing.Point(0, 0);
			this.buttonBar.Name = "buttonBar";
			this.buttonBar.Size = new System.Drawing.Size(196, 30);
			this.buttonBar.TabIndex = 0;
			this.buttonBar.Text = "buttonBar1";
			this.buttonBar.UseMaxLeftOffset = false;
			// 
			// ctrlActionArea
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonBar);
			this.Name = "ctrlActionArea";
			this.Size = new System.Drawing.Size(196, 30);
			this.ResumeLayout(false);

		}
		private IxmeLix5.ButtonLibrary.ButtonBar buttonBar;
		#endregion
	}
}
