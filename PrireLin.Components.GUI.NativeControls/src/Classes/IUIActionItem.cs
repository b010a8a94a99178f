/*
 * Describes a clickable action with text, image and enabled state; the checkable variant adds
 * Checked and CheckOnClick.
 */
using System;
using System.Drawing;

namespace PrireLin.Components.GUI.NativeControls.Classes
{
	public interface IUIActionItem
	{
		string Text { get; set; }

		Image Image { get; set; }

		bool Enabled { get; set; }

		event EventHandler Click;
	}

	public interface IUICheckableActionItem : IUIActionItem
	{
		bool Checked { get; set; }

		bool CheckOnClick { get; set; }
	}
}
