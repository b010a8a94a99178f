/*
 * Holds the saved layout of a dockable control: whether it docks, its size and position, whether
 * it auto-hides and whether its border is resizable. The constructor sets the flags, and Evaluate
 * then overwrites them from values under HKEY_LOCAL_MACHINE at the given section and subsection.
 */
using System;
using IxmeLix5;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;


namespace QuaneVel
{
	internal class ControlInfo
	{
		private bool m_SizableBorder;

		public bool IsDockable;
		public bool IsAutoHidden;
		public int Height;
		public int Width;
		public int Left;
		public int Top;
		/// <summary>
		/// Height, Width, Left and Top stay 0 until Evaluate reads a docked layout.
		/// </summary>
		public ControlInfo(bool dockable)
		{
			m_SizableBorder = false;
			IsDockable = dockable;
			IsAutoHidden = false;
		}
		public void Evaluate(string mainsection, string subsection)
		{
			// A missing "Dockable" value reads as 0, so the control is not dockable and the four
			// geometry fields keep their previous values.
			int reg = Conversions.ToInteger(clsRegistry.GetRegValue(Registry.LocalMachine, mainsection, subsection, "Dockable", 0));
			IsDockable = reg == 1;
			if (IsDockable)
			{
				// The default "200x200+200+200;0" gives Width 200, Height 200, Left 200, Top 200
				// and the auto-hide text "0".
				string position = Conversions.ToString(clsRegistry.GetRegValue(Registry.LocalMachine, mainsection, subsection, "Position", "200x200+200+200;0"));
				// Each NextString call takes the text before the separator and shortens position, so
				// the order of separators must follow the stored format.
				string tmpStr = clsStringUtil.NextString(ref position, "x");
				// Conversion.Val parses the leading number and gives 0 for non-numeric text; the
				// checked cast throws OverflowException when the rounded value is outside the int
				// range.
				Width = checked((int)Math.Round(Conversion.Val(tmpStr)));
				tmpStr = clsStringUtil.NextString(ref position, "+");
				Height = checked((int)Math.Round(Conversion.Val(tmpStr)));
				tmpStr = clsStringUtil.NextString(ref position, "+");
				Left = checked((int)Math.Round(Conversion.Val(tmpStr)));
				tmpStr = clsStringUtil.NextString(ref position, ";");
				Top = checked((int)Math.Round(Conversion.Val(tmpStr)));
				tmpStr = clsStringUtil.NextString(ref position, ";");
				// Auto-hide is on only when the text left in position equals "1" exactly, compared
				// as binary text.
				IsAutoHidden = Operators.CompareString(position, "1", false) == 0;
			}
			// The resizable flag is read whether or not the control is dockable; only the value 1
			// turns it on.
			reg = Conversions.ToInteger(clsRegistry.GetRegValue(Registry.LocalMachine, mainsection, subsection, "Resizable", 0));
			m_SizableBorder = reg == 1;
		}
		public bool SizableBorder
		{
			get
			{
				return m_SizableBorder;
			}
		}
	}
}
