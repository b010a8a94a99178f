/*
 * Shows custom dialogs, common dialogs and message boxes for a parent control, either as truly
 * modal, blocking windows or as "fake modal" dialogs hosted in one shared DialogContainerControl.
 * The modal path runs synchronously: it saves focus, raises the message-loop counter if needed,
 * activates and flashes the top-level window, shows the dialog, undoes the counter, restores focus
 * and then calls the closed delegate. The fake-modal path stores the caller's delegate in a field
 * and returns at once. A private callback clears that field and forwards the result when the
 * container reports closing. If the parent has no handle yet, nothing is shown and the delegate is
 * called immediately with DialogResult.None or a default-button result.
 */
using System;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Reflection;

namespace PrireLin.Components.GUI.ShellControls.ModalDialogFramework
{
	public class ModalDialogManager : IDialogActionExecuter
	{
		#region --- members ---

		/// <summary>
		/// One container is reused for every fake-modal dialog; NotifyDefault, PerformAction and
		/// ForceShutDown all act on it.
		/// </summary>
		private DialogContainerControl dialogContainerControl = new DialogContainerControl();
		private Control parent;
		private bool modalDialogsAllowed = true;
		/// <summary>
		/// Optional; when null, every tooltip register and unregister step is skipped.
		/// </summary>
		private ITooltipManager tooltipManager = null;
		private SimpleMessageBoxLocalization defaultMessageboxLocalization;

		/// <summary>
		/// Holds a value only while the modal custom-dialog ShowDialog call blocks, and is reset to
		/// null right after it returns.
		/// </summary>
		private DialogContainerWindow dialogContainerWindow = null;
		/// <summary>
		/// Written by SaveFocusedControl and cleared only when RestoreFocusedControl actually
		/// refocuses it; a single slot, so a later save overwrites it.
		/// </summary>
		private Control cachedFocusControl = null;

		/// <summary>
		/// Pending common dialog and its delegate for the no-printer path; the fake-modal path also
		/// uses the delegate field. Callbacks read them once and clear them before invoking.
		/// </summary>
		private CommonDialog commonDialog;
		private CommonDialogClosedEventHandler commonDialogClosedDelegate;

		/// <summary>
		/// Delegate of the pending fake-modal custom dialog; the container reports to
		/// CustomDialogClosed, which hands the result on to this.
		/// </summary>
		private CustomDialogClosedEventHandler customDialogClosedDelegate;
		/// <summary>
		/// Caller's delegate for a message box shown as a SimpleMessageBox; MessageBoxClosed
		/// consumes it.
		/// </summary>
		private DialogClosedEventHandler dialogClosedDelegate;

		public object Tag = null;

		#endregion


		#region --- constructor ---

		/// <summary>
		/// modalDialogsAllowed chooses between blocking dialogs and the container; the default
		/// localization is used only when a SimpleMessageBox is built.
		/// </summary>
		public ModalDialogManager(Control parent, bool modalDialogsAllowed)
		{
			this.parent = parent;
			this.modalDialogsAllowed = modalDialogsAllowed;
			this.defaultMessageboxLocalization = SimpleMessageBoxLocalization.DefaultLocalization();
		}

		public ModalDialogManager(Control parent, bool modalDialogsAllowed, ITooltipManager tooltipManager)
			: this(parent, modalDialogsAllowed)
		{
			this.tooltipManager = tooltipManager;
		}

		#endregion


		#region --- properties ---

		public bool ModalDialogsAllowed
		{
			get { return modalDialogsAllowed; }
			set { modalDialogsAllowed = value; }
		}

		public SimpleMessageBoxLocalization DefaultMessageboxLocalization
		{
			get { return defaultMessageboxLocalization; }
			set { defaultMessageboxLocalization = value; }
		}

		#endregion


		#region --- focused child control stuff ---

		private void SaveFocusedControl()
		{
			// If the focused window belongs to no WinForms control, FromHandle yields null, and
			// RestoreFocusedControl then does nothing.
			System.IntPtr activeHandle = Win32API.GetFocus();

			if (activeHandle != IntPtr.Zero)
			{
				cachedFocusControl = Control.FromHandle(activeHandle);
			}
		}

		private void RestoreFocusedControl()
		{
			// A control whose handle was destroyed while the dialog was open is not focused, and
			// the cache is left as it is.
			if (cachedFocusControl != null && cachedFocusControl.IsHandleCreated)
			{
				cachedFocusControl.Focus();
				cachedFocusControl = null;
			}
		}

		#endregion


		#region --- (un-)execute modal dialog .NET bugfixes ---

		/// <summary>
		/// Set only when this manager raised the counter itself, so the revert never lowers a
		/// counter that something else raised.
		/// </summary>
		private Boolean bugfixApplied = false;

		private void ExecuteModalDialogBugfixHack()
		{
			// With no message loop running on this thread, the counter is forced to 1 and the
			// change remembered, so the paired revert can set it back to 0 after the dialog
			// closes.
			if (!Application.MessageLoop)
			{
				SetApplicationMessageLoopCounter(1);
				bugfixApplied = true;
			}
		}

		private void RevertModalDialogBugfixHack()
		{
			if (bugfixApplied && Application.MessageLoop)
			{
				SetApplicationMessageLoopCounter(0);
				bugfixApplied = false;
			}
		}

		private void SetApplicationMessageLoopCounter(int value)
		{
			// Reaches non-public framework members by name: the nested ThreadContext type, its
			// static FromCurrent for the calling thread, and its instance field messageLoopCount.
			// If a lookup finds nothing, it yields null and the next step throws.
			Type threadContextType = typeof(Application).GetNestedType("ThreadContext", BindingFlags.NonPublic);
			Object threadContext = threadContextType.InvokeMember("FromCurrent", BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Static, null, null, new object[0]);
			FieldInfo threadMsgLoopField = threadContextType.GetField("messageLoopCount", BindingFlags.NonPublic | BindingFlags.Instance);
			threadMsgLoopField.SetValue(threadContext, value);
		}

		#endregion


		#region --- show custom dialog ----

		/// <summary>
		/// These short overloads map onto the full one. Passing a location turns useDialogLocation
		/// on, and forceFakeModal defaults to false.
		/// </summary>
		public void ShowCustomDialog(CustomDialogTemplate dialogTemplate, CustomDialogClosedEventHandler dialogClosedDelegate)
		{
			ShowCustomDialog(dialogTemplate, dialogClosedDelegate, Point.Empty, false, false);
		}
		public void ShowCustomDialog(CustomDialogTemplate dialogTemplate, Point dialogLocation, CustomDialogClosedEventHandler dialogClosedDelegate)
		{
			ShowCustomDialog(dialogTemplate, dialogClosedDelegate, dialogLocation, true, false);
		}
		public void ShowCustomDialog(CustomDialogTemplate dialogTemplate, bool forceFakeModal, CustomDialogClosedEventHandler dialogClosedDelegate)
		{
			ShowCustomDialog(dialogTemplate, dialogClosedDelegate, Point.Empty, false, forceFakeModal);
		}
		public void ShowCustomDialog(CustomDialogTemplate dialogTemplate, Point dialogLocation, bool forceFakeModal, CustomDialogClosedEventHandler dialogClosedDelegate)
		{
			ShowCustomDialog(dialogTemplate, dialogClosedDelegate, dialogLocation, true, forceFakeModal);
		}

		public void ShowCustomDialog(CustomDialogTemplate dialogTemplate, CustomDialogClosedEventHandler dialogClosedDelegate, Point dialogLocation, Boolean useDialogLocation, Boolean forceFakeModal)
		{
			// Only this branch blocks. A forced fake-modal request goes to the container even when
			// modal dialogs are allowed.
			if (modalDialogsAllowed && !forceFakeModal)
			{
				SaveFocusedControl();
				ExecuteModalDialogBugfixHack();

				// When no window of this thread is active, the parent's top-level window is
				// activated and its caption flashed before the dialog opens.
				if (Win32API.GetActiveWindow() == IntPtr.Zero && parent.IsHandleCreated)
				{
					IntPtr topLevelHandle = Win32Environment.GetTopLevelWindow(parent.Handle);

					if (topLevelHandle != IntPtr.Zero)
					{
						Win32API.SetActiveWindow(topLevelHandle);
						Win32API.FLASHWINFO flashInfos = new Win32API.FLASHWINFO();
						flashInfos.cbSize = Marshal.SizeOf(typeof(Win32API.FLASHWINFO));
						flashInfos.hwnd = topLevelHandle;
						flashInfos.dwFlags = 2; //2 = FLASHW_CAPTION
						flashInfos.uCount = 3; //blink 3 times
						flashInfos.dwTimeout = 0; //use default cursor blink times
						Win32API.FlashWindowEx(ref flashInfos);
					}
				}

				if (tooltipManager != null)
					tooltipManager.RegisterTooltipClient(dialogTemplate);

				// ShowDialog blocks until the dialog closes; its result is the one passed to the
				// delegate.
				dialogContainerWindow = new DialogContainerWindow();
				DialogResult result;
				if (useDialogLocation)
				{
					result = dialogContainerWindow.ShowDialog(dialogTemplate, dialogLocation, parent);
				}
				else
				{
					result = dialogContainerWindow.ShowDialog(dialogTemplate, parent);
				}
				dialogContainerWindow = null;

				if (tooltipManager != null)
					tooltipManager.UnregisterTooltipClient(dialogTemplate);

				// Both steps run before the delegate, so the callback already sees the original
				// counter and focus.
				RevertModalDialogBugfixHack();
				RestoreFocusedControl();

				if (dialogClosedDelegate != null)
				{
					dialogClosedDelegate(this, new CustomDialogClosedEventArgs(dialogTemplate, result));
				}
			}
			else
			{
				// The container path needs the parent's handle. Without it, nothing is shown and
				// the caller gets None at once.
				if (parent.IsHandleCreated)
				{
					SaveFocusedControl();

					this.customDialogClosedDelegate = dialogClosedDelegate;

					if (tooltipManager != null)
						tooltipManager.RegisterTooltipClient(dialogTemplate);

					if (useDialogLocation)
						dialogContainerControl.ShowDialog(dialogTemplate, dialogLocation, parent, new CustomDialogClosedEventHandler(CustomDialogClosed));
					else
						dialogContainerControl.ShowDialog(dialogTemplate, parent, new CustomDialogClosedEventHandler(CustomDialogClosed));
				}
				else
				{
					if (dialogClosedDelegate != null)
						dialogClosedDelegate(this, new CustomDialogClosedEventArgs(dialogTemplate, DialogResult.None));
				}
			}
		}

		private void CustomDialogClosed(object sender, CustomDialogClosedEventArgs e)
		{
			if (tooltipManager != null)
				tooltipManager.UnregisterTooltipClient(e.Dialog);
			RestoreFocusedControl();

			if (this.customDialogClosedDelegate != null)
			{
				// The field is cleared before the call, so a callback that starts another
				// fake-modal dialog can store its new delegate without it being wiped afterwards.
				CustomDialogClosedEventHandler temp = customDialogClosedDelegate;
				customDialogClosedDelegate = null;

				temp(this, e);
			}
		}

		#endregion


		#region --- show common dialog ---

		/// <summary>
		/// When modal dialogs are off, each supported dialog type is wrapped in its matching
		/// imitation (file, folder, print) and shown in the container.
		/// </summary>
		public void ShowCommonDialog(FileDialog fileDialog, CommonDialogClosedEventHandler dialogClosedDelegate)
		{
			if (modalDialogsAllowed)
			{
				ShowCommonDialogModal(fileDialog, dialogClosedDelegate);
			}
			else
			{
				SimpleFileDialog imitatedCommonDialog = new SimpleFileDialog();
				imitatedCommonDialog.FileDialog = fileDialog;
				ShowCommonDialogFakeModal(imitatedCommonDialog, dialogClosedDelegate);
			}
		}

		public void ShowCommonDialog(FolderBrowserDialog folderBrowserDialog, CommonDialogClosedEventHandler dialogClosedDelegate)
		{
			if (modalDialogsAllowed)
			{
				ShowCommonDialogModal(folderBrowserDialog, dialogClosedDelegate);
			}
			else
			{
				SimpleFolderDialog imitatedCommonDialog = new SimpleFolderDialog();
				imitatedCommonDialog.FolderDialog = folderBrowserDialog;
				ShowCommonDialogFakeModal(imitatedCommonDialog, dialogClosedDelegate);
			}
		}

		public void ShowCommonDialog(PrintDialog printDialog, CommonDialogClosedEventHandler dialogClosedDelegate)
		{
			if (modalDialogsAllowed)
			{
				ShowCommonDialogModal(printDialog, dialogClosedDelegate);
			}
			else
			{
				SimplePrintDialog imitatedCommonDialog = new SimplePrintDialog();
				imitatedCommonDialog.PrintDialog = printDialog;
				ShowCommonDialogFakeModal(imitatedCommonDialog, dialogClosedDelegate);
			}
		}

		public void ShowCommonDialog(PageSetupDialog pageSetupDialog, CommonDialogClosedEventHandler dialogClosedDelegate)
		{
			// With no installed printers, the page setup dialog is not shown. A message box is
			// shown, and ShowCommonDialogFailed then reports None to the caller. The cast in the
			// else branch selects the CommonDialog overload instead of calling this one again.
			if (PrinterSettings.InstalledPrinters.Count <= 0)
			{
				commonDialog = pageSetupDialog;
				this.commonDialogClosedDelegate = dialogClosedDelegate;

				ShowMessageBox("No printers installed! Please install a printer first before starting printer related tasks.", "Error opening Page Setup Dialog", new DialogClosedEventHandler(ShowCommonDialogFailed));
			}
			else
				ShowCommonDialog(pageSetupDialog as CommonDialog, dialogClosedDelegate);
		}

		/// <summary>
		/// A plain CommonDialog has no imitation. When modal dialogs are off, the delegate gets
		/// None immediately and nothing is shown.
		/// </summary>
		public void ShowCommonDialog(CommonDialog commonDialog, CommonDialogClosedEventHandler dialogClosedDelegate)
		{
			if (modalDialogsAllowed)
			{
				ShowCommonDialogModal(commonDialog, dialogClosedDelegate);
			}
			else
			{
				if (dialogClosedDelegate != null)
				{
					dialogClosedDelegate(this, new CommonDialogClosedEventArgs(commonDialog, DialogResult.None));
				}
			}
		}

		private void ShowCommonDialogModal(CommonDialog commonDialog, CommonDialogClosedEventHandler dialogClosedDelegate)
		{
			SaveFocusedControl();
			ExecuteModalDialogBugfixHack();

			if (Win32API.GetActiveWindow() == IntPtr.Zero && parent.IsHandleCreated)
			{
				IntPtr topLevelHandle = Win32Environment.GetTopLevelWindow(parent.Handle);

				if (topLevelHandle != IntPtr.Zero)
				{
					Win32API.SetActiveWindow(topLevelHandle);
					Win32API.FLASHWINFO flashInfos = new Win32API.FLASHWINFO();
					flashInfos.cbSize = Marshal.SizeOf(typeof(Win32API.FLASHWINFO));
					flashInfos.hwnd = topLevelHandle;
					flashInfos.dwFlags = 2; //2 = FLASHW_CAPTION
					flashInfos.uCount = 3; //blink 3 times
					flashInfos.dwTimeout = 0; //use default cursor blink times
					Win32API.FlashWindowEx(ref flashInfos);
				}
			}

			DialogResult result;
			// PageSetupDialog goes through PageSetupDialogHelper with the parent; every other
			// dialog uses CommonDialog.ShowDialog(parent).
			if (commonDialog is PageSetupDialog)
				result = PageSetupDialogHelper.ShowDialog(commonDialog as PageSetupDialog, parent);
			else
				result = commonDialog.ShowDialog(parent);

			RevertModalDialogBugfixHack();
			RestoreFocusedControl();

			if (dialogClosedDelegate != null)
			{
				dialogClosedDelegate(this, new CommonDialogClosedEventArgs(commonDialog, result));
			}
		}

		private void ShowCommonDialogFailed(object sender, DialogClosedEventArgs e)
		{
			if (commonDialogClosedDelegate != null)
			{
				// The args are built before commonDialog is cleared, because they carry that
				// dialog.
				CommonDialogClosedEventArgs args = new CommonDialogClosedEventArgs(this.commonDialog, DialogResult.None);

				CommonDialogClosedEventHandler temp = commonDialogClosedDelegate;
				this.commonDialog = null;
				commonDialogClosedDelegate = null;

				temp(this, args);
			}
		}

		/// <summary>
		/// The caller's delegate is stored, and the container later calls
		/// ImitatedCommonDialogClosed, which unwraps AssignedCommonDialog so the caller sees its
		/// own dialog object.
		/// </summary>
		private void ShowCommonDialogFakeModal(ImitatedCommonDialog imitatedCommonDialog, CommonDialogClosedEventHandler dialogClosedDelegate)
		{
			if (parent.IsHandleCreated)
			{
				this.commonDialogClosedDelegate = dialogClosedDelegate;

				if (tooltipManager != null)
					tooltipManager.RegisterTooltipClient(imitatedCommonDialog);

				SaveFocusedControl();
				dialogContainerControl.ShowDialog(imitatedCommonDialog, parent, new CustomDialogClosedEventHandler(ImitatedCommonDialogClosed));
			}
			else
			{
				if (dialogClosedDelegate != null)
					dialogClosedDelegate(this, new CommonDialogClosedEventArgs(imitatedCommonDialog.AssignedCommonDialog, DialogResult.None));
			}
		}

		private void ImitatedCommonDialogClosed(object sender, CustomDialogClosedEventArgs e)
		{
			RestoreFocusedControl();

			if (tooltipManager != null)
				tooltipManager.UnregisterTooltipClient(e.Dialog);

			if (commonDialogClosedDelegate != null)
			{
				CommonDialogClosedEventHandler temp = commonDialogClosedDelegate;
				this.commonDialogClosedDelegate = null;

				// Only ShowCommonDialogFakeModal routes here, so e.Dialog is the
				// ImitatedCommonDialog it passed to the container.
				temp(this, new CommonDialogClosedEventArgs((e.Dialog as ImitatedCommonDialog).AssignedCommonDialog, e.DialogResult));
			}
		}

		#endregion


		#region --- show messagebox ---

		public void ShowMessageBox(String text, DialogClosedEventHandler messageBoxClosedDelegate)
		{
			ShowMessageBox(text, "", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, messageBoxClosedDelegate);
		}
		public void ShowMessageBox(String text, String caption, DialogClosedEventHandler messageBoxClosedDelegate)
		{
			ShowMessageBox(text, caption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, messageBoxClosedDelegate);
		}
		public void ShowMessageBox(String text, String caption, MessageBoxButtons buttons, DialogClosedEventHandler messageBoxClosedDelegate)
		{
			ShowMessageBox(text, caption, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, messageBoxClosedDelegate);
		}
		public void ShowMessageBox(String text, String caption, MessageBoxButtons buttons, MessageBoxIcon icon, DialogClosedEventHandler messageBoxClosedDelegate)
		{
			ShowMessageBox(text, caption, buttons, icon, MessageBoxDefaultButton.Button1, messageBoxClosedDelegate);
		}
		public void ShowMessageBox(String text, String caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, DialogClosedEventHandler messageBoxClosedDelegate)
		{
			// Text is split on '\n'. For example, text with 10 newlines gives 11 parts and falls
			// through to the other branches even when modal dialogs are allowed.
			if (modalDialogsAllowed && text.Split('\n').Length <= 10) //too many lines can't be shown on smaller screens...
			{
				SaveFocusedControl();
				ExecuteModalDialogBugfixHack();


				if (Win32API.GetActiveWindow() == IntPtr.Zero && parent.IsHandleCreated)
				{
					IntPtr topLevelHandle = Win32Environment.GetTopLevelWindow(parent.Handle);

					if (topLevelHandle != IntPtr.Zero)
					{
						Win32API.SetActiveWindow(topLevelHandle);
						Win32API.FLASHWINFO flashInfos = new Win32API.FLASHWINFO();
						flashInfos.cbSize = Marshal.SizeOf(typeof(Win32API.FLASHWINFO));
						flashInfos.hwnd = topLevelHandle;
						flashInfos.dwFlags = 2; //2 = FLASHW_CAPTION
						flashInfos.uCount = 3; //blink 3 times
						flashInfos.dwTimeout = 0; //use default cursor blink times
						Win32API.FlashWindowEx(ref flashInfos);
					}
				}

				DialogResult result = MessageBox.Show(parent, text, caption, buttons, icon, defaultButton);

				RevertModalDialogBugfixHack();
				RestoreFocusedControl();

				if (messageBoxClosedDelegate != null)
				{
					messageBoxClosedDelegate(this, new PrireLin.Components.GUI.NativeControls.DialogClosedEventArgs(result));
				}
			}
			else if (!parent.IsHandleCreated)
			{
				// No handle, so no box is shown. The result is the button the default points at:
				// YesNoCancel with Button2 gives {Yes, No, Cancel}[1] = No, while OK with Button3
				// has one entry and stays None.
				DialogResult[] expectedResults = GetDialogResultsFromMessageboxButtons(buttons);

				DialogResult result = DialogResult.None;
				switch (defaultButton)
				{
					case MessageBoxDefaultButton.Button1:
						result = expectedResults[0];
						break;
					case MessageBoxDefaultButton.Button2:
						if (expectedResults.Length >= 2)
							result = expectedResults[1];
						break;
					case MessageBoxDefaultButton.Button3:
						if (expectedResults.Length >= 3)
							result = expectedResults[2];
						break;
				}

				if (messageBoxClosedDelegate != null)
				{
					messageBoxClosedDelegate(this, new PrireLin.Components.GUI.NativeControls.DialogClosedEventArgs(result));
				}
			}
			else
			{
				// Reached when the parent has a handle but modal dialogs are off or the text is
				// too long. ShowCustomDialog still runs modally in the long-text case, because
				// modal dialogs are allowed there and no fake-modal mode is forced.
				SimpleMessageBox messageBox = new SimpleMessageBox(text, caption, icon, buttons, defaultButton, defaultMessageboxLocalization);
				this.dialogClosedDelegate = messageBoxClosedDelegate;

				ShowCustomDialog(messageBox, new CustomDialogClosedEventHandler(MessageBoxClosed));
			}
		}

		private void MessageBoxClosed(object sender, CustomDialogClosedEventArgs e)
		{
			if (dialogClosedDelegate != null)
			{
				DialogClosedEventHandler temp = dialogClosedDelegate;
				dialogClosedDelegate = null;

				// The custom-dialog args are passed unchanged to a DialogClosedEventHandler, so
				// the caller receives them through the DialogClosedEventArgs type.
				temp(this, e);
			}
		}

		#endregion


		#region --- IDialogActionExecuter Members ---

		/// <summary>
		/// Both members forward to the shared container of the fake-modal path. PerformAction
		/// returns false when there is no container.
		/// </summary>
		public void NotifyDefault(Boolean isDefault)
		{
			if (dialogContainerControl != null)
				dialogContainerControl.NotifyDefault(isDefault);
		}

		public Boolean PerformAction(DialogAction action)
		{
			return (dialogContainerControl != null) ? dialogContainerControl.PerformAction(action) : false;
		}

		#endregion


		#region --- force dialog shutdown ----

		/// <summary>
		/// Closes only a dialog hosted in the container, and only while it is visible; a blocking
		/// modal dialog is not affected.
		/// </summary>
		public void ForceShutDown()
		{
			if (dialogContainerControl.IsVisible)
				dialogContainerControl.ForceDialogShutdown();
		}

		#endregion


		#region --- internal helpers ---

		/// <summary>
		/// Results come in button order, so index 0, 1 and 2 match Button1, Button2 and Button3. A
		/// buttons value not listed yields an empty array.
		/// </summary>
		public static DialogResult[] GetDialogResultsFromMessageboxButtons(MessageBoxButtons messageBoxButtons)
		{
			switch (messageBoxButtons)
			{
				case MessageBoxButtons.OK:
					return new DialogResult[1] { DialogResult.OK };
				case MessageBoxButtons.OKCancel:
					return new DialogResult[2] { DialogResult.OK, DialogResult.Cancel };
				case MessageBoxButtons.YesNo:
					return new DialogResult[2] { DialogResult.Yes, DialogResult.No };
				case MessageBoxButtons.YesNoCancel:
					return new DialogResult[3] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
				case MessageBoxButtons.RetryCancel:
					return new DialogResult[2] { DialogResult.Retry, DialogResult.Cancel };
				case MessageBoxButtons.AbortRetryIgnore:
					return new DialogResult[3] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
				default:
					return new DialogResult[0];
			}
		}

		#endregion
	}
}
