using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolroTix.CodeProject
{
	/// <summary>
	/// A borderless, semi-transparent top-level window that floats above the other windows
	/// without taking the focus or showing in the task bar. Derived windows draw their content in
	/// <see cref="PerformPaint"/>.
	/// </summary>
	public class FloatingWindow : Form
	{
		private byte alpha = 255;

		public FloatingWindow()
		{
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			TopMost = true;
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
		}

		/// <summary>Gets or sets the opacity of the window, 0 (invisible) to 255 (opaque).</summary>
		public byte Alpha
		{
			get { return alpha; }
			set
			{
				alpha = value;
				Opacity = alpha / 255.0;
				Invalidate();
			}
		}

		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			PerformPaint(e);
		}

		/// <summary>Draws the window content.</summary>
		protected virtual void PerformPaint(PaintEventArgs e)
		{
		}
	}
}
