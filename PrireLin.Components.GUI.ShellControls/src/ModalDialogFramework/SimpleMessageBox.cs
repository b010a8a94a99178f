/*
 * Builds a WinForms message box on top of CustomDialogTemplate from a message text, caption, icon
 * kind, button set and default button, with texts and images taken from a
 * SimpleMessageBoxLocalization. The constructor only chooses the content: it sets the icon image
 * and the button texts and results, and marks each button as shown or hidden in its Tag.
 * PerformInitialLayout reads those Tags and the icon later to position the label, size the dialog
 * and spread the shown buttons across the bottom panel. A small copy button next to the buttons
 * puts the message text on the clipboard.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.Classes;

namespace PrireLin.Components.GUI.ShellControls.ModalDialogFramework
{
	/// <summary>
	/// Simple message box based on the CustomDialogTemplate class.
	/// </summary>
	[ToolboxItem(false)]
	internal class SimpleMessageBox : CustomDialogTemplate
	{
		#region Designer_created

		/// <summary>
		/// Message text; if it is too tall for the available height, layout moves it into a
		/// scrolling panel.
		/// </summary>
		private AdvancedLabel labelMessage;
		/// <summary>
		/// Docked to the bottom, so its height is added below the label or icon when the dialog
		/// height is computed.
		/// </summary>
		private AdvancedPanel panelButtons;
		/// <summary>
		/// Each button's Tag holds a bool for whether it is shown, so the constructor must set all
		/// three Tags before layout casts them.
		/// </summary>
		private Button button1, button2, button3;
		private AdvancedPictureBox pictureboxIcon;
		private AdvancedButton buttonCopyClipboard;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The designer container is only disposed when disposing managed resources.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleMessageBox));
			this.labelMessage = new AdvancedLabel();
			this.panelButtons = new AdvancedPanel();
			this.buttonCopyClipboard = new AdvancedButton();
			this.button3 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.pictureboxIcon = new AdvancedPictureBox();
			this.panelButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureboxIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// labelMessage
			// 
			this.tooltipProxy.SetAdvancedTooltipClientDetected(this.labelMessage, true);
			this.labelMessage.AutoSize = true;
			this.labelMessage.Location = new System.Drawing.Point(64, 8);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Padding = new Padding(0);
			this.labelMessage.Size = new System.Drawing.Size(49, 13);
			this.labelMessage.TabIndex = 1;
			this.labelMessage.Text = "message";
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.buttonCopyClipboard);
			this.panelButtons.Controls.Add(this.button3);
			this.panelButtons.Controls.Add(this.button2);
			this.panelButtons.Controls.Add(this.button1);
			this.panelButtons.Dock = DockStyle.Bottom;
			this.panelButtons.Location = new Point(0, 56);
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new Size(440, 56);
			this.panelButtons.TabIndex = 2;
			this.buttonCopyClipboard.Image = ((Image)(resources.GetObject("buttonCopyClipboard.Image")));
			this.buttonCopyClipboard.Location = new Point(400, 24);
			this.buttonCopyClipboard.Name = "buttonCopyClipboard";
			this.buttonCopyClipboard.Size = new Size(26, 23);
			this.buttonCopyClipboard.TabIndex = 3;
			this.buttonCopyClipboard.Click += new EventHandler(this.buttonCopyClipboard_Click);
			this.button3.Location = new Point(288, 24);
			this.button3.Name = "button3";
			this.button3.Size = new Size(100, 23);
			this.button3.TabIndex = 2;
			this.button3.Text = "button3";
			this.button2.Location = new Point(160, 24);
			this.button2.Name = "button2";
			this.button2.Size = new Size(100, 23);
			this.button2.TabIndex = 1;
			this.button2.Text = "button2";
			this.button1.Location = new Point(40, 24);
			this.button1.Name = "button1";
			this.button1.Size = new Size(100, 23);
			this.button1.TabIndex = 0;
			this.button1.Text = "button1";
			// 
			// pictureboxIcon
			// 
			this.pictureboxIcon.Location = new Point(16, 8);
			this.pictureboxIcon.Name = "pictureboxIcon";
			this.pictureboxIcon.Size = new Size(32, 32);
			this.pictureboxIcon.SizeMode = PictureBoxSizeMode.AutoSize;
			this.pictureboxIcon.TabIndex = 3;
			this.pictureboxIcon.TabStop = false;
			// 
			// SimpleMessageBox
			// 
			this.Controls.Add(this.pictureboxIcon);
			this.Controls.Add(this.panelButtons);
			this.Controls.Add(this.labelMessage);
			this.Name = "SimpleMessageBox";
			this.Size = new Size(440, 112);
			this.panelButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureboxIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion Designer_created


		#region Constructors
		/// <summary>
		/// Constructor for simple message boxes.
		/// </summary>
		public SimpleMessageBox(string text, string caption,
			MessageBoxIcon icon, MessageBoxButtons buttons,
			MessageBoxDefaultButton defaultButton,
			SimpleMessageBoxLocalization localization)
		{
			// Controls must exist before the switches below assign their images, texts and
			// results.
			InitializeComponent();

			// A null localization falls back to the built-in English texts and embedded images.
			if (localization == null)
			{
				localization = SimpleMessageBoxLocalization.DefaultLocalization();
			}


			// figure out icon
			switch (icon)
			{
				// MessageBoxIcon.Hand and Stop share this enum value, so they also take this
				// branch.
				case MessageBoxIcon.Error:
					pictureboxIcon.Image = localization.ImageError;
					break;
				// Warning shares its value with Exclamation, which matches the image property used
				// here.
				case MessageBoxIcon.Warning:
					pictureboxIcon.Image = localization.ImageExclamation;
					break;
				// Information shares its value with Asterisk.
				case MessageBoxIcon.Information:
					pictureboxIcon.Image = localization.ImageInformation;
					break;
				case MessageBoxIcon.Question:
					pictureboxIcon.Image = localization.ImageQuestion;
					break;
				// Any other icon, such as None, leaves no image, and layout then hides the picture
				// box and starts the label at the left border.
				default:
					pictureboxIcon.Image = null;
					break;
			}
			this.Title = caption;
			this.labelMessage.Text = text;

			// figure out buttons
			switch (buttons)
			{
				// Only the first button is shown; no CancelButton is set, so Escape is not bound
				// to a button here.
				case MessageBoxButtons.OK:
					button1.Text = localization.ButtonTextOk;
					button1.DialogResult = DialogResult.OK;
					button1.Tag = true; // visible
					button2.Tag = false; // not visible
					button3.Tag = false; // not visible
					break;
				case MessageBoxButtons.OKCancel:
					button1.Text = localization.ButtonTextOk;
					button1.DialogResult = DialogResult.OK;
					button1.Tag = true;
					button2.Text = localization.ButtonTextCancel;
					button2.DialogResult = DialogResult.Cancel;
					button2.Tag = true;
					// Escape maps to the button whose result is Cancel.
					CancelButton = button2;
					button3.Tag = false; // not visible
					break;
				// YesNo sets no CancelButton, so neither button is bound to Escape.
				case MessageBoxButtons.YesNo:
					button1.Text = localization.ButtonTextYes;
					button1.DialogResult = DialogResult.Yes;
					button1.Tag = true;
					button2.Text = localization.ButtonTextNo;
					button2.DialogResult = DialogResult.No;
					button2.Tag = true;
					button3.Tag = false;
					break;
				case MessageBoxButtons.YesNoCancel:
					button1.Text = localization.ButtonTextYes;
					button1.DialogResult = DialogResult.Yes;
					button1.Tag = true;
					button2.Text = localization.ButtonTextNo;
					button2.DialogResult = DialogResult.No;
					button2.Tag = true;
					button3.Text = localization.ButtonTextCancel;
					button3.DialogResult = DialogResult.Cancel;
					button3.Tag = true;
					// With three buttons, Cancel sits on the third one.
					CancelButton = button3;
					break;
				case MessageBoxButtons.RetryCancel:
					button1.Text = localization.ButtonTextRetry;
					button1.DialogResult = DialogResult.Retry;
					button1.Tag = true;
					button2.Text = localization.ButtonTextCancel;
					button2.DialogResult = DialogResult.Cancel;
					button2.Tag = true;
					CancelButton = button2;
					button3.Tag = false;
					break;
				// No Cancel result is used, so no CancelButton is set.
				case MessageBoxButtons.AbortRetryIgnore:
					button1.Text = localization.ButtonTextAbort;
					button1.DialogResult = DialogResult.Abort;
					button1.Tag = true;
					button2.Text = localization.ButtonTextRetry;
					button2.DialogResult = DialogResult.Retry;
					button2.Tag = true;
					button3.Text = localization.ButtonTextIgnore;
					button3.DialogResult = DialogResult.Ignore;
					button3.Tag = true;
					break;
			}

			// figure out default button
			switch (defaultButton)
			{
				// AcceptButton is the button pressed by Enter.
				case MessageBoxDefaultButton.Button1:
					this.AcceptButton = button1;
					break;
				case MessageBoxDefaultButton.Button2:
					this.AcceptButton = button2;
					break;
				case MessageBoxDefaultButton.Button3:
					this.AcceptButton = button3;
					break;
			}

		}
		#endregion Constructors


		#region Other members

		/// <summary>
		/// Margins used by layout for the icon, label and button row.
		/// </summary>
		private static readonly Boundary DialogBorder = new Boundary(16, 8, 16, 16);
		/// <summary>
		/// Upper bounds on dialog size, also capped by the maximumSize passed to layout.
		/// </summary>
		private const int DialogMaximumWidth = 800;
		private const int DialogMaximumHeight = 400;
		private const int ButtonSpacing = 16;
		private const int DefaultButtonWidth = 100;

		/// <summary>
		/// Computes the final size and control positions from the content chosen in the
		/// constructor; it relies on the Tags and icon image set there.
		/// </summary>
		protected internal override void PerformInitialLayout(Size maximumSize)
		{
			// an empty size means no limit
			if (maximumSize.IsEmpty)
			{
				maximumSize = new Size(int.MaxValue, int.MaxValue);
			}

			// maximum dimensions
			int maxWidth = Math.Min(DialogMaximumWidth, maximumSize.Width);
			// The available height below takes off the button panel and the label's top, and it is
			// not clamped, so a negative result sends any label to the scrolling path.
			int maxHeight = Math.Min(DialogMaximumHeight, maximumSize.Height);

			// position the icon + label
			if (pictureboxIcon.Image != null)
			{
				pictureboxIcon.Visible = true;
				pictureboxIcon.Location = new Point(DialogBorder.Left, DialogBorder.Top);
				labelMessage.Location = new Point(pictureboxIcon.Right + ButtonSpacing, DialogBorder.Top);
			}
			else
			{
				pictureboxIcon.Visible = false;
				labelMessage.Location = new Point(DialogBorder.Left, DialogBorder.Top);
			}

			// the boundary available for label + button
			Size availableRegion = new Size(
				Math.Max(0, maxWidth - DialogBorder.Right - labelMessage.Left),
				maxHeight - panelButtons.Height - labelMessage.Top
				);


			// if the label will not fit in the available region, cram it inside a
			// panel, so it can auto-scroll
			Size labelPreferredSize = labelMessage.GetPreferredSize(new Size(availableRegion.Width, int.MaxValue));
			// Stays null when the label fits; the sizing code below checks it to decide which
			// control's edges define the dialog size.
			Panel labelPanel = null;
			if (labelPreferredSize.Height > availableRegion.Height)
			{
				labelPanel = new Panel();
				labelPanel.AutoScroll = true;
				labelPanel.Bounds = new Rectangle(labelMessage.Left, labelMessage.Top,
					availableRegion.Width, availableRegion.Height);
				Controls.Add(labelPanel);
				labelPanel.Controls.Add(labelMessage);
				// The location is now relative to the panel, so it is reset to its top-left
				// corner.
				labelMessage.Location = new Point(0,0);
				labelMessage.MaximumSize = SizeUtils.MaxSize;
			}
			else
			{
				// Caps the width so the label wraps within the available width while its height
				// stays free.
				labelMessage.MaximumSize = new Size(availableRegion.Width, int.MaxValue);
			}


			// organize buttons
			Button[] buttons = new Button[] { button1, button2, button3 };
			int visibleButtonCount = 0;
			foreach (Button button in buttons)
			{
				if ((bool)button.Tag)
				{
					visibleButtonCount++;
				}
			}

			// Splits the space left after the borders and the copy button among the shown buttons.
			// For example, with 742 pixels left and two buttons shown, 742 / 2 - 16 = 355, which
			// the next line clamps to 100.
			int buttonWidth = (maxWidth - DialogBorder.Left - DialogBorder.Right - buttonCopyClipboard.Width) / visibleButtonCount - ButtonSpacing;
			buttonWidth = Math.Max(0, Math.Min(buttonWidth, DefaultButtonWidth));

			// based on the button width, what would be the ideal desired width
			// of the overall dialog?
			int desirableWidth = visibleButtonCount * buttonWidth + visibleButtonCount * ButtonSpacing
				+ buttonCopyClipboard.Width + DialogBorder.Left + DialogBorder.Right;

			// the label will define the dimensions
			if (labelPanel != null)
			{
				// The dialog is as wide as the larger of the label area plus the right border and
				// the width the button row needs.
				this.Width = Math.Max(labelPanel.Right + DialogBorder.Right, desirableWidth);
				this.Height = Math.Max(labelPanel.Bottom, pictureboxIcon.Bottom) + panelButtons.Height;
			}
			else
			{
				this.Width = Math.Max(labelMessage.Right + DialogBorder.Right, desirableWidth);
				this.Height = Math.Max(labelMessage.Bottom, pictureboxIcon.Bottom) + panelButtons.Height;
			}

			// Pins the copy button at the right border.
			buttonCopyClipboard.Left = this.Right - DialogBorder.Right - buttonCopyClipboard.Width;

			int buttonBandWidth = visibleButtonCount * buttonWidth + (visibleButtonCount-1)*ButtonSpacing;
			// Centers the button row, but shifts it left when centering would make it touch the
			// copy button.
			int buttonBandX = Math.Min((Width - buttonBandWidth) / 2, buttonCopyClipboard.Left - ButtonSpacing - buttonBandWidth);

			foreach (Button button in buttons)
			{
				bool visible = (bool)button.Tag;
				button.Visible = visible;
				if (visible)
				{
					button.Left = buttonBandX;
					button.Width = buttonWidth;
					buttonBandX += buttonWidth + ButtonSpacing;
				}
			}
		}

		/// <summary>
		/// Copies the message text, not the caption, to the clipboard as a string.
		/// </summary>
		private void buttonCopyClipboard_Click(object sender, EventArgs e)
		{
			string text = string.Copy( labelMessage.Text );
			Clipboard.SetDataObject(text);
		}
		#endregion Other members
	}
}
