/*
 * Converts a proposed layout size into measuring bounds, and a measured content size back into a
 * preferred size, for WinForms controls and for VirtualControl instances. GetAutoSizeBounds runs
 * first: it makes axes that may grow freely Int32.MaxValue, clamps to the control's size limits
 * and, for native controls, subtracts the non-client area. The control measures its content within
 * those bounds. CalculatedSize2PreferredSize then adds the non-client area back, applies GrowOnly
 * and clamps again, so both calls should get the same controlNCArea.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace PrireLin.Components.GUI.NativeControls
{
	public static class AutoSizeHelper
	{
		#region AutoSize Helpers

		/// <summary>
		/// An axis becomes unbounded (Int32.MaxValue) when its proposal is zero or negative, when
		/// it is 1 on the axis a Top/Bottom or Left/Right dock stretches, or when the control is
		/// undocked, anchored to both opposite edges and not auto-sized only along the other axis.
		/// Example: proposed 0x200, MaximumSize 0x150 and NC area 4x4 give width MaxValue, left
		/// unreduced, and height 150 - 4 = 146.
		/// </summary>
		public static Size GetAutoSizeBounds(Control control, Size proposedSize, Size? controlNCArea = null)
		{
			if(proposedSize.Height <= 0)
				proposedSize.Height = Int32.MaxValue;
			else if(proposedSize.Height == 1 && (control.Dock == DockStyle.Top || control.Dock == DockStyle.Bottom))
				proposedSize.Height = Int32.MaxValue;
			else if(control.Dock == DockStyle.None && (control.Anchor & (AnchorStyles.Top | AnchorStyles.Bottom)) == (AnchorStyles.Top | AnchorStyles.Bottom)
				&& ((control is IAutoSizeControl && ((control as IAutoSizeControl).AutoSizeDirection != AutoSizeDirection.Horizontal)) || !(control is IAutoSizeControl)))
				proposedSize.Height = Int32.MaxValue;
			if(proposedSize.Width <= 0)
				proposedSize.Width = Int32.MaxValue;
			else if(proposedSize.Width == 1 && (control.Dock == DockStyle.Left || control.Dock == DockStyle.Right))
				proposedSize.Width = Int32.MaxValue;
			else if(control.Dock == DockStyle.None && (control.Anchor & (AnchorStyles.Left | AnchorStyles.Right)) == (AnchorStyles.Left | AnchorStyles.Right)
				&& ((control is IAutoSizeControl && ((control as IAutoSizeControl).AutoSizeDirection != AutoSizeDirection.Vertical)) || !(control is IAutoSizeControl)))
				proposedSize.Width = Int32.MaxValue;

			// A zero component of MaximumSize means no limit on that axis and is skipped;
			// MinimumSize is applied afterwards, so it wins when the two conflict.
			if(!control.MaximumSize.IsEmpty)
			{
				if(control.MaximumSize.Width != 0)
					proposedSize.Width = Math.Min(proposedSize.Width, control.MaximumSize.Width);
				if(control.MaximumSize.Height != 0)
					proposedSize.Height = Math.Min(proposedSize.Height, control.MaximumSize.Height);
			}
			if(!control.MinimumSize.IsEmpty)
			{
				proposedSize.Width = Math.Max(proposedSize.Width, control.MinimumSize.Width);
				proposedSize.Height = Math.Max(proposedSize.Height, control.MinimumSize.Height);
			}

			// Unbounded axes keep Int32.MaxValue so they stay recognisable as unbounded; bounded
			// ones are floored at 0 when the border is larger than the space.
			if(controlNCArea.HasValue)
			{
				if(proposedSize.Width != Int32.MaxValue)
					proposedSize.Width = Math.Max(0, proposedSize.Width - controlNCArea.Value.Width);
				if(proposedSize.Height != Int32.MaxValue)
					proposedSize.Height = Math.Max(0, proposedSize.Height - controlNCArea.Value.Height);
			}
			return proposedSize;
		}

		/// <summary>
		/// Example: measured content 100x20 plus NC area 4x4 gives 104x24; with GrowOnly and a
		/// current Size of 120x30 the result is 120x30, so the control does not shrink below its
		/// present size before the limits apply.
		/// </summary>
		public static Size CalculatedSize2PreferredSize(Control control, Size calculatedSize, Size? controlNCArea = null)
		{
			if(controlNCArea.HasValue)
				calculatedSize += controlNCArea.Value;
			if(control is IAutoSizeControl && (control as IAutoSizeControl).AutoSizeMode == AutoSizeMode.GrowOnly)
			{
				calculatedSize.Width = Math.Max(calculatedSize.Width, control.Size.Width);
				calculatedSize.Height = Math.Max(calculatedSize.Height, control.Size.Height);
			}
			if(!control.MaximumSize.IsEmpty)
			{
				if(control.MaximumSize.Width != 0)
					calculatedSize.Width = Math.Min(calculatedSize.Width, control.MaximumSize.Width);
				if(control.MaximumSize.Height != 0)
					calculatedSize.Height = Math.Min(calculatedSize.Height, control.MaximumSize.Height);
			}
			if(!control.MinimumSize.IsEmpty)
			{
				calculatedSize.Width = Math.Max(calculatedSize.Width, control.MinimumSize.Width);
				calculatedSize.Height = Math.Max(calculatedSize.Height, control.MinimumSize.Height);
			}
			return calculatedSize;
		}

		/// <summary>
		/// For vertical-only auto-sizing an unbounded width becomes the current bounds width, and
		/// for horizontal-only an unbounded height becomes the current height; both axes are then
		/// clamped to MaximumSize and MinimumSize with no zero check.
		/// </summary>
		public static Size GetAutoSizeBounds(VirtualControls.VirtualControl control, Size proposedSize, AutoSizeDirection autoSizeDirection)
		{
			int proposedWidth = proposedSize.Width, proposedHeight = proposedSize.Height;
			if(autoSizeDirection == AutoSizeDirection.Vertical && proposedWidth == Int32.MaxValue)
				proposedWidth = control.Bounds.Width;
			else if(autoSizeDirection == AutoSizeDirection.Horizontal && proposedHeight == Int32.MaxValue)
				proposedHeight = control.Bounds.Height;
			proposedWidth = Math.Min(proposedWidth, control.MaximumSize.Width);
			proposedHeight = Math.Min(proposedHeight, control.MaximumSize.Height);
			proposedWidth = Math.Max(proposedWidth, control.MinimumSize.Width);
			proposedHeight = Math.Max(proposedHeight, control.MinimumSize.Height);
			return new Size(proposedWidth, proposedHeight);
		}

		/// <summary>
		/// The fixed axis is set back to the proposed size, or to the current bounds when the
		/// proposal was unbounded, overriding both the measured value and GrowOnly; only the
		/// auto-sized axis keeps its measured or grown value before clamping.
		/// </summary>
		public static Size CalculatedSize2PreferredSize(VirtualControls.VirtualControl control, Size calculatedSize, Size proposedSize,
			AutoSizeDirection autoSizeDirection, AutoSizeMode autoSizeMode)
		{
			if(autoSizeMode == AutoSizeMode.GrowOnly)
			{
				calculatedSize.Width = Math.Max(calculatedSize.Width, control.Bounds.Width);
				calculatedSize.Height = Math.Max(calculatedSize.Height, control.Bounds.Height);
			}
			if(autoSizeDirection == AutoSizeDirection.Vertical)
				calculatedSize.Width = proposedSize.Width == Int32.MaxValue ? control.Bounds.Width : proposedSize.Width;
			else if(autoSizeDirection == AutoSizeDirection.Horizontal)
				calculatedSize.Height = proposedSize.Height == Int32.MaxValue ? control.Bounds.Height : proposedSize.Height;
			calculatedSize.Width = Math.Min(calculatedSize.Width, control.MaximumSize.Width);
			calculatedSize.Height = Math.Min(calculatedSize.Height, control.MaximumSize.Height);
			calculatedSize.Width = Math.Max(calculatedSize.Width, control.MinimumSize.Width);
			calculatedSize.Height = Math.Max(calculatedSize.Height, control.MinimumSize.Height);
			return calculatedSize;
		}

		#endregion AutoSize Helpers
	}
}
