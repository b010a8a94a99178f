/*
 * Declares contracts for controls: an auto-hide flag, auto-size settings, dialog action execution,
 * and receiving mouse events forwarded from another control.
 */
using System;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls
{
	internal interface IAutoHideControl
	{
		bool AutoHide { get; set; }
	}

	public interface IAutoSizeControl
	{
		bool AutoSize { get; set; }

		AutoSizeMode AutoSizeMode { get; set; }

		AutoSizeDirection AutoSizeDirection { get; set; }
	}

	public interface IDialogActionExecuter
	{
		void NotifyDefault(bool isDefault);

		bool PerformAction(DialogAction action);
	}

	/// <summary>Receives mouse events forwarded from another control.</summary>
	public interface IRemoteMouseClient
	{
		bool WantDoubleClick { get; }

		bool RemoteControlTriggersTooltip { get; set; }

		void RemoteMouseEnter(EventArgs e);

		void RemoteMouseLeave(EventArgs e);

		/// <summary>
		/// The mouseInClientRect flag passes along whether the forwarded pointer lies inside the
		/// client rectangle.
		/// </summary>
		void RemoteMouseMove(MouseEventArgs e, bool mouseInClientRect);

		void RemoteMouseDown(MouseEventArgs e);

		void RemoteMouseUp(MouseEventArgs e, bool mouseInClientRect);

		void RemoteMouseClick(EventArgs e);
	}
}
