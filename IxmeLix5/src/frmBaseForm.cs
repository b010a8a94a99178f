/*
 * Base form that registers each instance with PWDebug and unregisters it on disposal.
 */
namespace IxmeLix5
{
	public class frmBaseForm : System.Windows.Forms.Form
	{
		public frmBaseForm()
		{
			PWDebug.AddDescriptorObject(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				PWDebug.RemoveDescriptorObject(this);
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			//
			//frmBaseForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(284, 261);
			this.Name = "frmBaseForm";
			this.ResumeLayout(false);
		}
	}
}
