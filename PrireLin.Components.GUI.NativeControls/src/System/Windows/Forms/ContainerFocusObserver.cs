/*
 * Raises GotFocus and LostFocus when focus enters or leaves a control tree as a whole. Every
 * control in the tree gets its window subclassed by a NativeWindow. Container controls are walked
 * recursively and their ControlAdded/ControlRemoved events keep the set current. Windows are
 * subclassed again when a handle is recreated. On WM_SETFOCUS and WM_KILLFOCUS, wParam names the
 * other window involved. If that window belongs to a tracked control, the move is internal and no
 * event is raised.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace System.Windows.Forms
{
	/// <summary>
	/// Observes a container and all of its sub controls and raises the LostFocus and GotFocus events
	/// if it or one of its sub controls gains/loses the focus.
	/// </summary>
	public class ContainerFocusObserver
	{
		private const int WM_SETFOCUS = 0x07;
		private const int WM_KILLFOCUS = 0x08;

		private Control owner;
		/// <summary>
		/// Keys are all tracked controls; a value is the SubclassedWindow for the current handle,
		/// or null while the control has no handle.
		/// </summary>
		private Hashtable subclassedControls = new Hashtable();

		#region Events

		public event EventHandler GotFocus;
		public event EventHandler LostFocus;
		#endregion

		#region Constructor

		public ContainerFocusObserver(Control owner)
		{
			this.owner = owner;
			// The owner is registered the same way as a newly added child, which pulls in its
			// whole subtree.
			ControlAdded(this, new ControlEventArgs(owner));
		}
		#endregion

		#region Internal events

		private void ControlAdded(Object sender, ControlEventArgs e)
		{
			// handle the focus messages also for controls whose handle is created later
			e.Control.HandleCreated += new EventHandler(Control_HandleCreated);
			e.Control.HandleDestroyed += new EventHandler(Control_HandleDestroyed);

			SubclassedWindow wnd = null;
			if (e.Control.IsHandleCreated)
			{
				//hooking window messages
				wnd = new SubclassedWindow(e.Control.Handle);
				wnd.MessageReceived += new SubclassedWindow.MessageEventHandler(SubclassedWindow_MessageReceived);
			}
			// Hashtable.Add throws if the control is already a key.
			subclassedControls.Add(e.Control, wnd);

			// Only controls with the ContainerControl style are recursed into and watched for
			// added and removed children.
			if (DotNetEnvironment.GetControlStyles(e.Control, ControlStyles.ContainerControl) == true)
			{
				e.Control.ControlAdded += new ControlEventHandler(ControlAdded);
				e.Control.ControlRemoved += new ControlEventHandler(ControlRemoved);

				foreach (Control child in e.Control.Controls)
				{
					ControlAdded(this, new ControlEventArgs(child));
				}
			}
		}

		private void ControlRemoved(Object sender, ControlEventArgs e)
		{
			// handle the focus messages also for controls whose handle is created later
			e.Control.HandleCreated -= new EventHandler(Control_HandleCreated);
			e.Control.HandleDestroyed -= new EventHandler(Control_HandleDestroyed);

			// The old subclass is detached and released before the key is dropped, so the window
			// gets its original procedure back.
			if (subclassedControls[e.Control] != null)
			{
				((SubclassedWindow)subclassedControls[e.Control]).MessageReceived -= new SubclassedWindow.MessageEventHandler(SubclassedWindow_MessageReceived);
				((SubclassedWindow)subclassedControls[e.Control]).Release();
			}
			subclassedControls.Remove(e.Control);

			if (DotNetEnvironment.GetControlStyles(e.Control, ControlStyles.ContainerControl) == true)
			{
				e.Control.ControlAdded -= new ControlEventHandler(ControlAdded);
				e.Control.ControlRemoved -= new ControlEventHandler(ControlRemoved);

				foreach (Control child in e.Control.Controls)
				{
					ControlRemoved(this, new ControlEventArgs(child));
				}
			}
		}

		void Control_HandleCreated(object sender, EventArgs e)
		{
			// A recreated handle replaces the previous subclass; the old one is released first.
			if (subclassedControls[sender] != null)
			{
				((SubclassedWindow)subclassedControls[sender]).MessageReceived -= new SubclassedWindow.MessageEventHandler(SubclassedWindow_MessageReceived);
				((SubclassedWindow)subclassedControls[sender]).Release();
			}

			SubclassedWindow wnd = new SubclassedWindow((sender as Control).Handle);
			wnd.MessageReceived += new SubclassedWindow.MessageEventHandler(SubclassedWindow_MessageReceived);
			subclassedControls[sender] = wnd;
		}

		void Control_HandleDestroyed(object sender, EventArgs e)
		{
			if (subclassedControls[sender] != null)
			{
				((SubclassedWindow)subclassedControls[sender]).MessageReceived -= new SubclassedWindow.MessageEventHandler(SubclassedWindow_MessageReceived);
				((SubclassedWindow)subclassedControls[sender]).Release();
				// The key stays with a null value, so the control is still tracked and a later
				// HandleCreated subclasses it again.
				subclassedControls[sender] = null;
			}
		}
		private void SubclassedWindow_MessageReceived(object sender, SubclassedWindow.MessageEventArgs e)
		{
			if (e.Message.Msg == WM_SETFOCUS)
			{
				// For WM_SETFOCUS, wParam is the window losing focus; for WM_KILLFOCUS, it is the
				// window gaining focus. Zero means no such window, so the event is always raised.
				if (e.Message.WParam != IntPtr.Zero)
				{
					//filter messages where the focus shifts between sub controls of the owner
					foreach (Control control in subclassedControls.Keys)
					{
						if (control.IsHandleCreated)
						{
							// The other window belongs to the tree, so focus stayed inside and no
							// event is raised.
							if (control.Handle == e.Message.WParam)
							{
								return;
							}
						}
					}
				}
				if (GotFocus != null)
				{
					GotFocus(this, EventArgs.Empty);
				}
			}
			else if (e.Message.Msg == WM_KILLFOCUS)
			{
				if (e.Message.WParam != IntPtr.Zero)
				{
					//filter messages where the focus shifts between sub controls of the owner
					foreach (Control control in subclassedControls.Keys)
					{
						if (control.IsHandleCreated)
						{
							if (control.Handle == e.Message.WParam)
							{
								return;
							}
						}
					}
				}
				if (LostFocus != null)
				{
					LostFocus(this, EventArgs.Empty);
				}
			}
		}

		#endregion

		#region Helper class

		/// <summary>
		/// Provides the hooking of messages for Windows controls.
		/// </summary>
		private class SubclassedWindow : NativeWindow
		{
			#region Events

			public delegate void MessageEventHandler(object sender, MessageEventArgs e);
			public class MessageEventArgs : EventArgs
			{
				public Message Message;
				public MessageEventArgs(ref Message msg)
				{
					// Message is a struct, so handlers get a copy and changes to it do not reach
					// the message being processed.
					this.Message = msg;
				}
			}
			public event MessageEventHandler MessageReceived;

			#endregion

			#region Constructor

			public SubclassedWindow(IntPtr handle)
			{
				AssignHandle(handle);
			}
			#endregion

			#region Internals

			public void Release()
			{
				// Detaches this subclass from the window handle.
				ReleaseHandle();
			}
			#endregion

			#region Overrides

			protected override void WndProc(ref Message m)
			{
				if (MessageReceived != null)
				{
					// Listeners see each message before the window's own procedure handles it.
					MessageReceived(this, new MessageEventArgs(ref m));
				}

				base.WndProc(ref m);
			}
			#endregion
		}
		#endregion
	}
}
