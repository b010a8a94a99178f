/*
 * Hosts a CustomDialogTemplate control inside a fixed-border modal form and shows it with
 * ShowDialog, either centred on the owner or at a point given in the owner's client coordinates.
 * DoShowDialog attaches the template, sizes the form's client area from it, copies its title,
 * accept button and cancel button, and subscribes to its change events so later updates reach the
 * form. The dialogTemplate field is the only shared state: it is set for the duration of one
 * showing, and OnClosed detaches the template, unsubscribes every handler and clears the field.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using PrireLin.Components.GUI.NativeControls.Classes;

namespace PrireLin.Components.GUI.ShellControls.ModalDialogFramework
{
	[ToolboxItem(false)]
	class DialogContainerWindow : Form
	{
		private System.ComponentModel.Container components;
		/// <summary>
		/// Null except between DoShowDialog and OnClosed; CreateParams and OnVisibleChanged treat
		/// null as a non-sizeable dialog.
		/// </summary>
		private CustomDialogTemplate dialogTemplate = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(294, 270);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DialogContainerWindow";
			this.ShowInTaskbar = false;
		}

		public DialogContainerWindow()
		{
			this.AutoScaleMode = AutoScaleMode.None;
			this.Font = SystemInformation.MenuFont;
			InitializeComponent();
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			//Sizeable dialogs should look like modal dialogs, so the small and big window
			//icons are removed by sending WM_SETICON with an empty icon
			if (dialogTemplate != null && dialogTemplate.IsSizeable)
			{
				// Messages need a live handle, so icons are only cleared once the window is shown
				// with a handle; UpdateStyles then reapplies the window styles so the frame is
				// redrawn.
				if (this.Visible && this.IsHandleCreated)
				{
					Win32API.SendMessage(this.Handle, 0x0080, 0, IntPtr.Zero);
					Win32API.SendMessage(this.Handle, 0x0080, 1, IntPtr.Zero);
					this.UpdateStyles();
				}
			}
		}

		protected override CreateParams CreateParams
		{
			get
			{
				//We need to make the form look like a modal dialog, even though its not
				CreateParams baseParams = base.CreateParams;
				// WinForms reads CreateParams when it creates the handle, so this flag reflects
				// whichever template is assigned at that moment.
				if (dialogTemplate != null && dialogTemplate.IsSizeable)
					baseParams.ExStyle |= 0x00000001; //Give the window a modal dialog frame
				return baseParams;
			}
		}

		public DialogResult ShowDialog(CustomDialogTemplate dialogTemplate, Control owner)
		{
			this.StartPosition = FormStartPosition.CenterParent;
			return DoShowDialog(dialogTemplate, owner);
		}

		public DialogResult ShowDialog(CustomDialogTemplate dialogTemplate, Point location, Control owner)
		{
			this.StartPosition = FormStartPosition.Manual;
			// The location is relative to the owner's client area and is converted to screen
			// coordinates, so owner must not be null here.
			this.Location = owner.PointToScreen(location);
			return DoShowDialog(dialogTemplate, owner);
		}

		private DialogResult DoShowDialog(CustomDialogTemplate dialogTemplate, Control owner)
		{
			this.dialogTemplate = dialogTemplate;
			// Resetting the result clears any value left from an earlier showing of this form.
			this.DialogResult = DialogResult.None;

			this.Controls.Add(this.dialogTemplate);
			//Ensures that the child control accepts the parents fonts, dpi, etc
			System.DotNetEnvironment.CreateControl(this.dialogTemplate, true);

			this.dialogTemplate.Location = new Point(0, 0);
			this.dialogTemplate.PerformInitialLayout(SizeUtils.MaxSize);

			Size size;
			if (dialogTemplate.AutoSize)
			{
				// Only the axis named by AutoSizeDirection is constrained to the template's
				// current size; the other axis, or both when neither applies, gets Int32.MaxValue.
				// For example, a Horizontal template 300 wide whose preferred size is 320 by 180
				// yields 300 by 180 after the width is forced back below.
				size = dialogTemplate.GetPreferredSize(new Size(dialogTemplate.AutoSizeDirection == PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Horizontal ?
							this.dialogTemplate.Width : Int32.MaxValue,
							dialogTemplate.AutoSizeDirection == PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical ?
							this.dialogTemplate.Height : Int32.MaxValue));

				if (dialogTemplate.AutoSizeDirection == PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Horizontal)
					size.Width = this.dialogTemplate.Width;
				else if (dialogTemplate.AutoSizeDirection == PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical)
					size.Height = this.dialogTemplate.Height;
			}
			else
				size = dialogTemplate.Size;

			this.ClientSize = size;

			if (dialogTemplate.IsSizeable)
			{
				this.FormBorderStyle = FormBorderStyle.Sizable;
				// Docking lets the template follow the user's resizing instead of keeping the
				// computed size.
				this.dialogTemplate.Dock = DockStyle.Fill;
			}
			else if (dialogTemplate.AutoSize)
				this.dialogTemplate.Size = size;

			if (dialogTemplate.HideSystemCloseButton)
				this.ControlBox = false;

			// Each handler is run once before subscribing, so the form takes the template's
			// current values and then tracks later changes.
			dialogTemplate_TitleChanged(this, EventArgs.Empty);
			this.dialogTemplate.TitleChanged += new EventHandler(dialogTemplate_TitleChanged);

			dialogTemplate_AcceptButtonChanged(this, EventArgs.Empty);
			this.dialogTemplate.AcceptButtonChanged += new EventHandler(
				dialogTemplate_AcceptButtonChanged);

			dialogTemplate_CancelButtonChanged(this, EventArgs.Empty);
			this.dialogTemplate.CancelButtonChanged += new EventHandler(
				dialogTemplate_CancelButtonChanged);

			this.dialogTemplate.DialogResultChanged += new EventHandler(
				dialogTemplate_DialogResultChanged);

			return base.ShowDialog(owner);
		}

		private void dialogTemplate_TitleChanged(object sender, EventArgs e)
		{
			this.Text = dialogTemplate.Title;
		}

		private void dialogTemplate_AcceptButtonChanged(object sender, EventArgs e)
		{
			this.AcceptButton = dialogTemplate.AcceptButton;
		}

		private void dialogTemplate_CancelButtonChanged(object sender, EventArgs e)
		{
			this.CancelButton = dialogTemplate.CancelButton;
		}

		private void dialogTemplate_DialogResultChanged(object sender, EventArgs e)
		{
			this.DialogResult = dialogTemplate.DialogResult;
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			dialogTemplate.OnClosing(e);
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			dialogTemplate.OnClosed(e);
			// Removing the template leaves it outside this form's control tree, so disposing the
			// form later does not dispose it.
			this.Controls.Remove(this.dialogTemplate);

			dialogTemplate.TitleChanged -= new EventHandler(dialogTemplate_TitleChanged);
			dialogTemplate.AcceptButtonChanged -= new EventHandler(
				dialogTemplate_AcceptButtonChanged);
			dialogTemplate.CancelButtonChanged -= new EventHandler(
				dialogTemplate_CancelButtonChanged);
			dialogTemplate.DialogResultChanged -= new EventHandler(
				dialogTemplate_DialogResultChanged);
			dialogTemplate = null;
		}
	}
}
