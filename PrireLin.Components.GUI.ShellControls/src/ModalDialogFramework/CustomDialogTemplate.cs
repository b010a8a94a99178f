using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;

namespace PrireLin.Components.GUI.ShellControls.ModalDialogFramework
{
	/// <summary>
	/// The base of every dialog that the ModalDialogManager shows, either in a modal
	/// DialogContainerWindow or in place inside its parent (DialogContainerControl). The template
	/// holds what a Form would: its title, accept and cancel buttons and its result; the container
	/// follows them through the change events and closes when the result is set.
	/// </summary>
	[ToolboxItem(false)]
	public class CustomDialogTemplate : UserControl, ITooltipProxy
	{
		private IContainer templateComponents;
		private string title;
		private IButtonControl acceptButton;
		private IButtonControl cancelButton;
		private DialogResult dialogResult = DialogResult.None;
		private bool hideSystemCloseButton;
		private AutoSizeDirection autoSizeDirection = AutoSizeDirection.Horizontal;

		/// <summary>
		/// Passes the tooltips of the dialog's controls on to the tooltip manager the dialog is
		/// registered with.
		/// </summary>
		protected AdvancedTooltipProxy tooltipProxy;

		public event EventHandler TitleChanged;
		public event EventHandler AcceptButtonChanged;
		public event EventHandler CancelButtonChanged;
		public event EventHandler DialogResultChanged;

		public CustomDialogTemplate()
		{
			templateComponents = new Container();
			tooltipProxy = new AdvancedTooltipProxy(templateComponents);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && templateComponents != null)
			{
				templateComponents.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The caption the container shows in its title bar.
		/// </summary>
		public string Title
		{
			get { return title; }
			set
			{
				title = value;
				if (TitleChanged != null)
					TitleChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The button that Enter (or DialogAction.Accept) clicks.
		/// </summary>
		public IButtonControl AcceptButton
		{
			get { return acceptButton; }
			set
			{
				acceptButton = value;
				if (AcceptButtonChanged != null)
					AcceptButtonChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The button that Escape (or DialogAction.Cancel) clicks.
		/// </summary>
		public IButtonControl CancelButton
		{
			get { return cancelButton; }
			set
			{
				cancelButton = value;
				if (CancelButtonChanged != null)
					CancelButtonChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Setting a result other than None closes the dialog, as on a modal Form.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DialogResult DialogResult
		{
			get { return dialogResult; }
			set
			{
				dialogResult = value;
				if (DialogResultChanged != null)
					DialogResultChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Hides the close button of the title bar.
		/// </summary>
		[DefaultValue(false)]
		public bool HideSystemCloseButton
		{
			get { return hideSystemCloseButton; }
			set { hideSystemCloseButton = value; }
		}

		/// <summary>
		/// With AutoSize set: the axis that keeps the template's own size; the other one comes
		/// from GetPreferredSize.
		/// </summary>
		[DefaultValue(AutoSizeDirection.Horizontal)]
		public AutoSizeDirection AutoSizeDirection
		{
			get { return autoSizeDirection; }
			set { autoSizeDirection = value; }
		}

		/// <summary>
		/// A sizeable dialog fills its container and follows its resizing.
		/// </summary>
		protected internal virtual bool IsSizeable
		{
			get { return false; }
		}

		/// <summary>
		/// Called before the container measures the dialog, with the largest size it can take
		/// (an empty size means no limit).
		/// </summary>
		protected internal virtual void PerformInitialLayout(Size maximumSize)
		{
		}

		/// <summary>
		/// Called when the dialog is about to close; setting Cancel keeps it open.
		/// </summary>
		protected internal virtual void OnClosing(CancelEventArgs e)
		{
		}

		/// <summary>
		/// Called when the dialog has closed.
		/// </summary>
		protected internal virtual void OnClosed(EventArgs e)
		{
		}

		#region ITooltipProxy Members

		public void InitializeTooltipProxy(ITooltipManager tooltipManager)
		{
			tooltipProxy.InitializeTooltipProxy(tooltipManager);
		}

		public void ReleaseTooltipProxy()
		{
			tooltipProxy.ReleaseTooltipProxy();
		}

		#endregion
	}
}
