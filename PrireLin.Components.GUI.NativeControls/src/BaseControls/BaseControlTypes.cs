/*
 * Declares a three-value button state and the contract for an item in a framed list: its hosted
 * controls, tooltip clients, visibility, check state, text and tag, sizing, layout and input
 * events.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;

namespace PrireLin.Components.GUI.NativeControls.BaseControls
{
	public enum CustomButtonState
	{
		Normal = 0,
		Hovered = 1,
		Pressed = 2,
	}

	public interface IFramedListItem
	{
		Control[] Controls { get; }

		ITooltipClient[] TooltipControls { get; }

		bool Visible { get; }

		bool Checked { get; set; }

		string Text { get; set; }

		object Tag { get; set; }

		Size GetPreferredSize(Size proposedSize);

		/// <summary>
		/// Layout gets the rectangle the item must fill, plus an untyped argument object.
		/// </summary>
		void Layout(Rectangle itemRect, object layoutArgs);

		event KeyEventHandler KeyDown;

		event KeyPressEventHandler KeyPress;

		event KeyEventHandler KeyUp;

		event EventHandler MouseEnter;

		event EventHandler MouseLeave;

		event EventHandler CheckedChanged;
	}
}
