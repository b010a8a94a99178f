// Stand-in for Xceed.Editors (Xceed Editors for WinForms): the check box editor, over a WinForms CheckBox.
using System;
using System.Windows.Forms;

namespace Xceed.Editors
{
	/// <summary>A check box (two or three states) that can be cloned as an editor template.</summary>
	public class WinCheckBox : CheckBox, ICloneable
	{
		public WinCheckBox()
		{
		}

		public WinCheckBox(string text)
		{
			Text = text;
		}

		/// <summary>The type that creates the check box (it was given for licensing; no key is checked).</summary>
		public WinCheckBox(Type callerType)
		{
		}

		public WinCheckBox(string text, CheckState checkState) : this(text)
		{
			CheckState = checkState;
		}

		protected WinCheckBox(WinCheckBox template)
		{
			Text = template.Text;
			ThreeState = template.ThreeState;
			CheckState = template.CheckState;
			Font = template.Font;
			ForeColor = template.ForeColor;
			BackColor = template.BackColor;
			CheckAlign = template.CheckAlign;
		}

		/// <summary>A new check box like this one.</summary>
		public virtual object Clone()
		{
			return new WinCheckBox(this);
		}

		/// <summary>Moves the check box to its next state, as a click does.</summary>
		protected void UpdateCheck()
		{
			OnClick(EventArgs.Empty);
		}
	}
}
