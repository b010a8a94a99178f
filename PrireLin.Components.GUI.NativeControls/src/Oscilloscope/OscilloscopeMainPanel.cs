/*
 * A self-painting control that claims all keyboard input, arrows included, for itself. Each mouse
 * wheel turn is first offered to ExtMouseWheel subscribers with Handled set to false. Base wheel
 * handling runs only when no subscriber sets Handled.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope
{
	[ToolboxItem(false)]
	public class OscilloscopeMainPanel : Control, ILayoutElement
	{
		private const int WM_GETDLGCODE = 0x87;
		private const int DLGC_WANTARROWS = 0x01;
		private const int DLGC_WANTALLKEYS = 0x04;

		public OscilloscopeMainPanel()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			// With Opaque, the background is not erased, so painting has to cover the whole client
			// area.
			SetStyle(ControlStyles.Opaque, true);
		}

		public event HandledMouseEventHandler ExtMouseWheel;

		public bool RelativeLayout
		{
			get { return true; }
		}

		protected override void WndProc(ref Message m)
		{
			// Answering 0x05 without calling base keeps the dialog manager from using arrows and
			// other keys for focus moves.
			if (m.Msg == WM_GETDLGCODE)
			{
				m.Result = new IntPtr(DLGC_WANTALLKEYS | DLGC_WANTARROWS);
				return;
			}
			base.WndProc(ref m);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			HandledMouseEventArgs args = new HandledMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta, false);
			// Copying the delegate guards against an unsubscribe between the null check and the
			// call.
			HandledMouseEventHandler handler = ExtMouseWheel;
			if (handler != null)
			{
				handler(this, args);
			}
			if (!args.Handled)
			{
				base.OnMouseWheel(e);
			}
		}

		public class HandledMouseEventArgs : MouseEventArgs
		{
			private bool handled;

			public HandledMouseEventArgs(MouseButtons button, int clicks, int x, int y, int delta, bool defaultHandledValue)
				: base(button, clicks, x, y, delta)
			{
				handled = defaultHandledValue;
			}

			public bool Handled
			{
				get { return handled; }
				set { handled = value; }
			}
		}

		public delegate void HandledMouseEventHandler(object sender, HandledMouseEventArgs e);
	}
}
