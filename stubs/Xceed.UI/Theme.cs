// Stand-in for Xceed.UI (Xceed's UI library): the themes the controls are painted with, painting through WinForms' ControlPaint.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Xceed.UI
{
	/// <summary>The state of a check box to paint: checked, mixed, disabled, hot, pressed flags.</summary>
	public struct CheckBoxUIState
	{
		public const int Normal = 0;
		public const int Checked = 1;
		public const int Mixed = 2;
		public const int Disabled = 4;
		public const int Hot = 8;
		public const int Pressed = 16;

		private readonly int state;

		public CheckBoxUIState(int state)
		{
			this.state = state;
		}

		public int State
		{
			get { return state; }
		}

		public bool IsSet(int flag)
		{
			return (state & flag) != 0;
		}
	}

	/// <summary>A look to paint controls in.</summary>
	public class Theme
	{
		private readonly bool flat;

		internal Theme(string name, bool flat)
		{
			Name = name;
			this.flat = flat;
		}

		public string Name { get; private set; }

		/// <summary>Paints a check box in the state, with the colours, at the scale.</summary>
		public void PaintCheckBox(Graphics graphics, Rectangle bounds, CheckBoxUIState uiState, Color foreColor, Color backColor, double scale)
		{
			Rectangle box = new Rectangle(bounds.X, bounds.Y, (int)Math.Round(bounds.Width * scale), (int)Math.Round(bounds.Height * scale));
			using (Brush brush = new SolidBrush(uiState.IsSet(CheckBoxUIState.Disabled) ? SystemColors.Control : backColor))
				graphics.FillRectangle(brush, box);
			ButtonState state = flat ? ButtonState.Flat : ButtonState.Normal;
			if (uiState.IsSet(CheckBoxUIState.Checked) || uiState.IsSet(CheckBoxUIState.Mixed))
				state |= ButtonState.Checked;
			if (uiState.IsSet(CheckBoxUIState.Disabled))
				state |= ButtonState.Inactive;
			if (uiState.IsSet(CheckBoxUIState.Pressed))
				state |= ButtonState.Pushed;
			if (uiState.IsSet(CheckBoxUIState.Mixed))
				ControlPaint.DrawMixedCheckBox(graphics, box, state);
			else
				ControlPaint.DrawCheckBox(graphics, box, state);
		}
	}

	/// <summary>The themes, one instance each.</summary>
	public static class ThemeCache
	{
		public static readonly Theme WindowsClassic = new Theme("WindowsClassic", false);
		public static readonly Theme Flat = new Theme("Flat", true);
	}
}
