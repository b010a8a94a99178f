/*
 * Shows a CustomDialogTemplate as a modal dialog drawn inside an owner control rather than in a
 * separate window. It does this by adding itself and a TransparentPanel overlay to the owner,
 * sizing itself around the template and painting a caption bar with a close button. DoShowDialog
 * hooks handlers onto the template and onto its nested buttons. A button click, a change to the
 * template's DialogResult or the close button records a result and posts ProcessDialogResult
 * through BeginInvoke. ProcessDialogResult lets the template veto through OnClosing. CloseDialog
 * detaches what was added on show, clears the per-show fields and then calls the closed delegate.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using PrireLin.Components.GUI.NativeControls.Classes;
using PrireLin.Components.GUI.NativeControls;

namespace PrireLin.Components.GUI.ShellControls.ModalDialogFramework
{
	[ToolboxItem(false)]
	internal class DialogContainerControl : UserControl, IDialogActionExecuter
	{
		/// <summary>
		/// System colour indices passed to GetSysColor in Paint, for the caption gradient and text
		/// in the enabled and disabled states.
		/// </summary>
		private const int COLOR_ACTIVECAPTION = 2;
		private const int COLOR_INACTIVECAPTION = 3;
		private const int COLOR_CAPTIONTEXT = 9;
		private const int COLOR_INACTIVECAPTIONTEXT = 19;
		private const int COLOR_GRADIENTACTIVECAPTION = 27;
		private const int COLOR_GRADIENTINACTIVECAPTION = 28;

		private System.ComponentModel.Container components = null;
		private TransparentPanel overlayPanel = null;
		private bool showCentered;
		/// <summary>
		/// Set when a ProcessDialogResult call has been posted, so repeated clicks before it runs
		/// do not post a second one; ProcessDialogResult and CloseDialog reset it.
		/// </summary>
		private bool currentlyClosing;

		/// <summary>
		/// Pressed state of the painted close button, driven by the mouse handlers; Paint uses it
		/// only while the control is Enabled.
		/// </summary>
		private ButtonState closeButtonState;
		/// <summary>
		/// Computed in Paint, so the mouse hit tests only match once the close button has been
		/// painted at least once.
		/// </summary>
		private Rectangle closeButtonRect;
		private const int DialogPadding = 2;
		private const int DialogCaptionOffset = 2;
		/// <summary>
		/// Menu font height plus the caption offset above and below, e.g. a 15 pixel font gives 15
		/// + 2*2 = 19.
		/// </summary>
		private int TitleBarHeight = Convert.ToInt32(SystemInformation.MenuFont.GetHeight()) + DialogCaptionOffset * 2;
		private int Border3dWidth = SystemInformation.Border3DSize.Width;
		private int Border3dHeight = SystemInformation.Border3DSize.Height;

		private CustomDialogTemplate dialogTemplate;
		private Control owner;

		private IButtonControl acceptButton;
		private IButtonControl cancelButton;
		private DialogResult dialogResult;
		private CustomDialogClosedEventHandler dialogClosedDelegate;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Name = "DialogContainerControl";

			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DialogContainerControl_MouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.DialogContainerControl_Paint);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DialogContainerControl_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DialogContainerControl_MouseDown);
		}
		#endregion

		public DialogContainerControl()
		{
			this.Font = SystemInformation.MenuFont;
			InitializeComponent();
			
			int dialogBorder = Border3dWidth + DialogPadding;
			// The top padding reserves border, padding, title bar and caption offset so the
			// template sits below the caption, e.g. Border3D width 2 and TitleBarHeight 19 give 4
			// on the sides and bottom and 4 + 19 + 2 = 25 on top.
			Padding = new Padding(dialogBorder, dialogBorder + TitleBarHeight + DialogCaptionOffset, dialogBorder, dialogBorder);
		}
		/// <summary>
		/// Determines whether the dialog is currently visible
		/// </summary>
		public bool IsVisible
		{
			// owner is set on show and cleared in CloseDialog, so this reports whether a dialog is
			// open rather than the Visible flag.
			get { return owner != null; }
		}

		public void ShowDialog( CustomDialogTemplate dialogTemplate, Control owner, CustomDialogClosedEventHandler dialogClosedDelegate )
		{
			showCentered = true;
			DoShowDialog(dialogTemplate, Point.Empty, owner, dialogClosedDelegate);
		}

		public void ShowDialog(CustomDialogTemplate dialogTemplate, Point location, Control owner, CustomDialogClosedEventHandler dialogClosedDelegate)
		{
			showCentered = false;
			DoShowDialog(dialogTemplate, location, owner, dialogClosedDelegate);
		}

		private void DoShowDialog( CustomDialogTemplate dialogTemplate, Point location, Control owner, CustomDialogClosedEventHandler dialogClosedDelegate )
		{
			this.owner = owner;
			this.dialogTemplate = dialogTemplate;
			this.dialogClosedDelegate = dialogClosedDelegate;

			// Kept hidden while it is added and laid out, so intermediate sizes and positions are
			// never shown.
			Visible = false;
			this.owner.Controls.Add(this);
			Controls.Add(this.dialogTemplate);
			DotNetEnvironment.CreateControl(this.dialogTemplate, true);

			// The template may take at most the owner's client area minus this container's frame,
			// so the whole dialog fits in the owner.
			Size maxDialogSize = this.owner.ClientSize - this.Padding.Size;
			this.dialogTemplate.PerformInitialLayout(maxDialogSize);

			Size dialogSize;
			if(dialogTemplate.AutoSize)
			{
				// For auto size, only the chosen direction is bounded, by the template's current
				// size capped at the maximum; the other direction is unbounded. Afterwards the
				// bounded direction is reset to the template's own size. E.g. Horizontal with max
				// width 400 and template width 500 asks for a preferred size at width 400, then
				// puts the width back to 500.
				dialogSize = this.dialogTemplate.GetPreferredSize(
					new Size(dialogTemplate.AutoSizeDirection == AutoSizeDirection.Horizontal ? 
								Math.Min( maxDialogSize.Width, this.dialogTemplate.Width ) : int.MaxValue,
							 dialogTemplate.AutoSizeDirection == AutoSizeDirection.Vertical	? 
								Math.Min( maxDialogSize.Height, this.dialogTemplate.Height ) : int.MaxValue));

				if(dialogTemplate.AutoSizeDirection == AutoSizeDirection.Horizontal)
				{
					dialogSize.Width = this.dialogTemplate.Width;
				}
				else if(dialogTemplate.AutoSizeDirection == AutoSizeDirection.Vertical)
				{
					dialogSize.Height = this.dialogTemplate.Height;
				}
			}
			else
			{
				dialogSize = this.dialogTemplate.Size;
			}

			// The container's size is the template size combined with the maximum by
			// SizeUtils.Intersect, plus the frame padding.
			Size = SizeUtils.Intersect(dialogSize, maxDialogSize) + Padding.Size;

			if(dialogTemplate.IsSizeable)
			{
				// Dock Fill honours this control's Padding, so a sizeable template resizes with
				// the container inside the frame.
				this.dialogTemplate.Dock = DockStyle.Fill;
			}
			else
			{
				this.dialogTemplate.Location = new Point(Padding.Left, Padding.Top);

				if(dialogTemplate.AutoSize)
				{
					this.dialogTemplate.Size = dialogSize;
				}
			}

			if(showCentered)
			{
				Location = new Point((this.owner.ClientSize.Width - this.Width)/2, (this.owner.ClientSize.Height - this.Height)/2);
			}
			else
			{
				Location = location;
			}

			// Each handler is run once to pick up the current accept and cancel buttons, then
			// subscribed for later changes.
			dialogTemplate_AcceptButtonChanged(this, EventArgs.Empty);
			this.dialogTemplate.AcceptButtonChanged += new EventHandler(dialogTemplate_AcceptButtonChanged);
			dialogTemplate_CancelButtonChanged(this, EventArgs.Empty);
			this.dialogTemplate.CancelButtonChanged += new EventHandler(dialogTemplate_CancelButtonChanged);
			this.dialogTemplate.DialogResultChanged += new EventHandler(dialogTemplate_DialogResultChanged);
			// Only buttons present now are hooked; buttons added to the template after this point
			// get no click handler.
			AddButtonHandler(this.dialogTemplate);

			// Create overlay panel to disable all controls in owner.ClientRect
			// but our dialog
			if(overlayPanel == null)
			{
				overlayPanel = new TransparentPanel();
				overlayPanel.Location = new Point(0, 0);
			}
			// The overlay panel is reused across shows, but it is added to the current owner and
			// resized to that owner's client area each time.
			this.owner.Resize += new EventHandler(OwnerControl_Resize);
			this.owner.Controls.Add(overlayPanel);
			overlayPanel.Size = this.owner.ClientSize;
			overlayPanel.BringToFront();
			overlayPanel.Show();
			
			// Brought to front after the overlay so the dialog stays above the panel that blocks
			// the owner's other controls.
			BringToFront();
			Show();
			Focus();
		}

		/// <summary>
		/// Closes at once with Cancel, skipping OnClosing and the posted processing; it does
		/// nothing if no dialog is shown.
		/// </summary>
		public void ForceDialogShutdown()
		{
			if(owner != null)
			{
				dialogResult = DialogResult.Cancel;
				CloseDialog();
			}
		}

		/// <summary>
		/// OnClosed runs first, while the template is still attached. The delegate and args are
		/// captured before the fields are cleared, so the callback runs with the container already
		/// reset and can show another dialog.
		/// </summary>
		private void CloseDialog()
		{
			this.dialogTemplate.OnClosed(EventArgs.Empty);

			Hide();
			overlayPanel.Hide();

			this.owner.Controls.Remove(this);
			this.owner.Controls.Remove(overlayPanel);
			// Removing with a new delegate works because delegates compare equal by target and
			// method.
			this.owner.Resize -= new EventHandler(OwnerControl_Resize);

			// ReSharper disable once PossibleNullReferenceException
			RemoveButtonHandler(this.dialogTemplate);
			this.dialogTemplate.AcceptButtonChanged -= new EventHandler(dialogTemplate_AcceptButtonChanged);
			this.dialogTemplate.CancelButtonChanged -= new EventHandler(dialogTemplate_CancelButtonChanged);
			this.dialogTemplate.DialogResultChanged -= new EventHandler(dialogTemplate_DialogResultChanged);

			// ReSharper disable once PossibleNullReferenceException
			this.Controls.Remove(this.dialogTemplate);

			CustomDialogClosedEventHandler localClosedDelegate = dialogClosedDelegate;
			CustomDialogClosedEventArgs args = new CustomDialogClosedEventArgs(dialogTemplate, dialogResult);

			// Cleanup
			this.owner = null;
			this.dialogTemplate = null;
			this.acceptButton = null;
			this.cancelButton = null;
			this.dialogResult = DialogResult.None;
			this.dialogClosedDelegate = null;
			this.currentlyClosing = false;

			if(localClosedDelegate != null)
			{
				localClosedDelegate(this, args);
			}
		}

		/// <summary>
		/// Recurses into every child that is not a Button; it does not search inside buttons.
		/// </summary>
		private void AddButtonHandler( Control containerControl )
		{
			foreach(Control control in containerControl.Controls)
			{
				if(control is Button)
				{
					control.Click += new EventHandler(dialogTemplate_ButtonClick);
				}
				else
				{
					AddButtonHandler(control);
				}
			}
		}

		private void RemoveButtonHandler(Control containerControl)
		{
			foreach (Control control in containerControl.Controls)
			{
				if (control is Button)
				{
					control.Click -= new EventHandler(dialogTemplate_ButtonClick);
				}
				else
				{
					RemoveButtonHandler(control);
				}
			}
		}

		/// <summary>
		/// Keeps the overlay covering the owner's client area, and re-centres the dialog only when
		/// it was shown without an explicit location.
		/// </summary>
		private void OwnerControl_Resize(object sender, EventArgs e)
		{
			overlayPanel.Size = owner.ClientSize;
			if(showCentered && owner != null)
			{
				Location = new Point((owner.ClientSize.Width - this.Width)/2, (owner.ClientSize.Height - this.Height)/2);
			}
		}

		private void dialogTemplate_TitleChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		/// <summary>
		/// Moves the default-button look from the previous accept button to the new one.
		/// </summary>
		private void dialogTemplate_AcceptButtonChanged(object sender, EventArgs e)
		{
			if(acceptButton != null)
			{
				acceptButton.NotifyDefault(false);
			}
			acceptButton = dialogTemplate.AcceptButton;
			if(acceptButton != null)
			{
				acceptButton.NotifyDefault(true);
			}
		}

		private void dialogTemplate_CancelButtonChanged(object sender, EventArgs e)
		{
			cancelButton = dialogTemplate.CancelButton;
		}

		private delegate void ProcessDialogResultDelegate(); 

		private void dialogTemplate_ButtonClick(object sender, EventArgs e)
		{
			// We have to gather the DialogResult from the sender and post the
			// processing which will close the window safely
			if( ( (Button) sender ).DialogResult != DialogResult.None)
			{
				dialogResult = ( ( Button) sender ).DialogResult;
				if(!currentlyClosing)
				{
					currentlyClosing = true;
					BeginInvoke( new ProcessDialogResultDelegate( ProcessDialogResult ) );	
				}
			}
		}

		/// <summary>
		/// The close button also ends up here, because MouseUp sets the template's DialogResult.
		/// </summary>
		private void dialogTemplate_DialogResultChanged(object sender, EventArgs e)
		{
			dialogResult = dialogTemplate.DialogResult;
			if(!currentlyClosing)
			{
				currentlyClosing = true;
				BeginInvoke( new ProcessDialogResultDelegate( ProcessDialogResult ) );	
			}
		}

		/// <summary>
		/// A None result just clears the flag. Otherwise OnClosing may cancel, which resets the
		/// result to None and keeps the dialog open. A result that became None during OnClosing
		/// does the same.
		/// </summary>
		private void ProcessDialogResult()
		{
			if( dialogResult == DialogResult.None)
			{
				currentlyClosing = false;
				return;
			}

			CancelEventArgs cea = new CancelEventArgs();
			dialogTemplate.OnClosing(cea);
			currentlyClosing = false;

			if(cea.Cancel || dialogResult == DialogResult.None)
			{
				dialogResult = DialogResult.None;
			}
			else
			{
				CloseDialog();
			}
		}


		/// <summary>
		/// Draws a raised border, a gradient caption inset by border and padding, the clipped title
		/// and the close button at the caption's right end.
		/// </summary>
		private void DialogContainerControl_Paint(object sender, PaintEventArgs e)
		{
			// Drawing the border
			ControlPaint.DrawBorder3D( e.Graphics, 0, 0, Width, Height, Border3DStyle.Raised);

			Color colDialogTitleBarColorFrom;
			Color colDialogTitleBarColorTo;
			Color colDialogTitleBarColorText;
			ButtonState closeButtonState;
			
			if(Enabled)
			{
				colDialogTitleBarColorFrom = Win32Environment.ConvertWindowsRgbValueToColor(Win32API.GetSysColor(COLOR_ACTIVECAPTION));
				colDialogTitleBarColorTo = Win32Environment.ConvertWindowsRgbValueToColor(Win32API.GetSysColor(COLOR_GRADIENTACTIVECAPTION));
				colDialogTitleBarColorText = Win32Environment.ConvertWindowsRgbValueToColor(Win32API.GetSysColor(COLOR_CAPTIONTEXT));
				closeButtonState = this.closeButtonState;
			}
			else
			{
				colDialogTitleBarColorFrom = Win32Environment.ConvertWindowsRgbValueToColor(Win32API.GetSysColor(COLOR_INACTIVECAPTION));
				colDialogTitleBarColorTo = Win32Environment.ConvertWindowsRgbValueToColor(Win32API.GetSysColor(COLOR_GRADIENTINACTIVECAPTION));
				colDialogTitleBarColorText = Win32Environment.ConvertWindowsRgbValueToColor(Win32API.GetSysColor(COLOR_INACTIVECAPTIONTEXT));

				closeButtonState = ButtonState.Inactive;
			}

			// Fill the title bar
			Rectangle titleBarRect = new Rectangle(Border3dWidth + DialogPadding, Border3dHeight + DialogPadding,
				Width - 2*Border3dWidth - 2*DialogPadding, TitleBarHeight);
			ImageProcessing.PaintLinearGradient(e.Graphics, titleBarRect, colDialogTitleBarColorFrom, colDialogTitleBarColorTo, 0);

			// Draw title text
			if(dialogTemplate != null && dialogTemplate.Title != null)
			{
				RectangleF oldClip = e.Graphics.ClipBounds;
				// The clip width leaves out a square of TitleBarHeight at the right, so long
				// titles stop before the close button.
				e.Graphics.SetClip(new Rectangle(titleBarRect.Left+DialogCaptionOffset, titleBarRect.Top+DialogCaptionOffset, titleBarRect.Width-DialogCaptionOffset-TitleBarHeight,
						TitleBarHeight-DialogCaptionOffset), CombineMode.Intersect);
				e.Graphics.DrawString(dialogTemplate.Title,
					new Font(SystemInformation.MenuFont, FontStyle.Bold),
					new SolidBrush(colDialogTitleBarColorText),
					titleBarRect.Left+DialogCaptionOffset, titleBarRect.Top+DialogCaptionOffset);
				e.Graphics.SetClip(oldClip, CombineMode.Replace);
			}

			// Draw system close button
			if(!dialogTemplate.HideSystemCloseButton)
			{
				// Square of caption height minus 2 with a one pixel inset, e.g. caption height 19
				// gives a 17x17 button starting 18 pixels from the right edge.
				this.closeButtonRect = new Rectangle(titleBarRect.Right-(TitleBarHeight-1), titleBarRect.Top + 1, titleBarRect.Height - 2, titleBarRect.Height - 2);
				ControlPaint.DrawCaptionButton(e.Graphics, closeButtonRect, CaptionButton.Close, closeButtonState);
			}
		}

		private void DialogContainerControl_MouseDown(object sender, MouseEventArgs e)
		{
			// Update repaints the pressed button immediately instead of waiting for the next paint
			// cycle.
			if(!dialogTemplate.HideSystemCloseButton && e.Button == MouseButtons.Left && closeButtonRect.Contains(e.X, e.Y))
			{
				closeButtonState = ButtonState.Pushed;
				Invalidate( closeButtonRect, false );
				Update();
			}
		}

		private void DialogContainerControl_MouseUp(object sender, MouseEventArgs e)
		{
			// MouseMove resets the state to Normal when the pointer is dragged out, so only a
			// release over the button closes the dialog.
			if(closeButtonState == ButtonState.Pushed)
			{
				closeButtonState = ButtonState.Normal;
				dialogTemplate.DialogResult = DialogResult.Cancel;
			}
		}

		/// <summary>
		/// While the left button is held, the close button's pressed look follows the pointer
		/// leaving and re-entering its rectangle.
		/// </summary>
		private void DialogContainerControl_MouseMove(object sender, MouseEventArgs e)
		{
			if(!dialogTemplate.HideSystemCloseButton)
			{
				if(e.Button == MouseButtons.Left && closeButtonState == ButtonState.Pushed &&
				   !closeButtonRect.Contains(e.X, e.Y))
				{
					closeButtonState = ButtonState.Normal;
					Invalidate( closeButtonRect, false );
					Update();
				}
				else if(e.Button == MouseButtons.Left && closeButtonState == ButtonState.Normal &&
				   closeButtonRect.Contains(e.X, e.Y))
				{
					closeButtonState = ButtonState.Pushed;
					Invalidate( closeButtonRect, false );
					Update();
				}
			}
		}

		/// <summary>
		/// Forwarded to the current accept button, if any.
		/// </summary>
		public void NotifyDefault(bool isDefault)
		{
			if( acceptButton != null )
			{
				acceptButton.NotifyDefault(isDefault);
			}
		}

		/// <summary>
		/// Clicks the current accept or cancel button, so closing follows the same button-click
		/// path; it returns true even when there is no matching button.
		/// </summary>
		public bool PerformAction(DialogAction action)
		{
			if(action == DialogAction.Accept)
			{
				if(acceptButton != null)
				{
					acceptButton.PerformClick();
				}
			}
			else if(action == DialogAction.Cancel)
			{
				if(cancelButton != null)
				{
					cancelButton.PerformClick();
				}
			}
			return true;
		}
	}
}
