// Stand-in for Xceed.Grid (Xceed Grid for WinForms): the cell editors (Xceed.Grid.Editors).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Xceed.Grid.Editors
{
	/// <summary>How an editor gets its control: the template itself, or a copy of it.</summary>
	public enum CreateControlMode { SingleInstance = 0, ClonedInstance = 1, CloneTemplate = 1 }

	public delegate void CellEditorEventHandler(object sender, CellEditorEventArgs e);

	public class CellEditorEventArgs : EventArgs
	{
		public CellEditorEventArgs(Control control, Cell cell)
		{
			Control = control;
			Cell = cell;
		}

		public Control Control { get; private set; }
		public Cell Cell { get; private set; }
	}

	/// <summary>
	/// Edits a cell's value in a control: the control is filled from the cell when it is
	/// activated, and its value goes back into the cell when it is deactivated.
	/// </summary>
	public class CellEditorManager
	{
		private readonly Control templateControl;
		private readonly string propertyName;

		public event CellEditorEventHandler ActivatingControl;
		public event CellEditorEventHandler SettingControlAppearance;
		public event CellEditorEventHandler DeactivatingControl;

		public CellEditorManager(Control templateControl, string propertyName, bool inPlace, bool handleActivationClick)
		{
			this.templateControl = templateControl;
			this.propertyName = propertyName;
		}

		public CellEditorManager(Control templateControl, string propertyName) : this(templateControl, propertyName, true, true)
		{
		}

		public Control TemplateControl
		{
			get { return templateControl; }
		}

		/// <summary>Whether each edit works in the template control or in a copy of it.</summary>
		protected virtual CreateControlMode CreateControlMode
		{
			get { return CreateControlMode.SingleInstance; }
		}

		/// <summary>A new editing control (a copy of the template when it can be cloned).</summary>
		protected virtual Control CreateControl()
		{
			ICloneable cloneable = templateControl as ICloneable;
			return cloneable != null ? (Control)cloneable.Clone() : templateControl;
		}

		/// <summary>The control an edit works in.</summary>
		internal Control GetEditControl()
		{
			return CreateControlMode == CreateControlMode.SingleInstance ? templateControl : CreateControl();
		}

		protected virtual int GetFittedHeightCore(Control control, Cell cell, AutoHeightMode mode, int cellDisplayWidth, Graphics graphics, bool printing)
		{
			SetControlAppearanceCore(control, cell);
			SetControlValueCore(control, cell);
			return control.GetPreferredSize(new Size(cellDisplayWidth, int.MaxValue)).Height;
		}

		protected virtual void SetControlAppearanceCore(Control control, Cell cell)
		{
			control.ForeColor = cell.ForeColor;
			control.BackColor = cell.BackColor;
			control.Font = cell.Font;
			if (SettingControlAppearance != null)
				SettingControlAppearance(this, new CellEditorEventArgs(control, cell));
		}

		protected virtual void SetControlValueCore(Control control, Cell cell)
		{
			System.Reflection.PropertyInfo property = string.IsNullOrEmpty(propertyName) ? null : control.GetType().GetProperty(propertyName);
			if (property != null && property.CanWrite)
				property.SetValue(control, cell.Value, null);
		}

		/// <summary>The control's value, converted to the cell's type.</summary>
		protected virtual object GetControlValueCore(Control control, Cell cell, Type returnDataType)
		{
			System.Reflection.PropertyInfo property = string.IsNullOrEmpty(propertyName) ? null : control.GetType().GetProperty(propertyName);
			if (property == null)
				return cell.Value;
			object value = property.GetValue(control, null);
			if (value == null || returnDataType == null || returnDataType.IsInstanceOfType(value))
				return value;
			return TypeDescriptor.GetConverter(returnDataType).ConvertFrom(value);
		}

		/// <summary>Whether the key opens the editor (F2, or a character).</summary>
		protected virtual bool IsActivationKeyCore(Cell cell, Keys keyData)
		{
			Keys key = keyData & Keys.KeyCode;
			return key == Keys.F2 || (key >= Keys.A && key <= Keys.Z) || (key >= Keys.D0 && key <= Keys.D9) || key == Keys.Space;
		}

		protected virtual void ActivateControlCore(Control control, Cell cell)
		{
			if (ActivatingControl != null)
				ActivatingControl(this, new CellEditorEventArgs(control, cell));
			SetControlAppearanceCore(control, cell);
			SetControlValueCore(control, cell);
		}

		protected virtual void DeactivateControlCore(Control control, Cell cell)
		{
			cell.Value = GetControlValueCore(control, cell, cell.ParentColumn != null ? cell.ParentColumn.DataType : null);
			if (DeactivatingControl != null)
				DeactivatingControl(this, new CellEditorEventArgs(control, cell));
		}
	}
}

namespace Xceed.Grid.Editors
{
	/// <summary>Edits a cell's text in a WinTextBox.</summary>
	public class TextEditor : CellEditorManager
	{
		public TextEditor() : base(new Xceed.Editors.WinTextBox(Xceed.Editors.EnhancedBorderStyle.None), "Text", true, true)
		{
		}

		public TextEditor(Xceed.Editors.WinTextBox templateControl) : base(templateControl, "Text", true, true)
		{
		}
	}

	/// <summary>Edits a cell's boolean value in a WinCheckBox.</summary>
	public class CheckBoxEditor : CellEditorManager
	{
		public CheckBoxEditor() : this(new Xceed.Editors.WinCheckBox())
		{
		}

		public CheckBoxEditor(Xceed.Editors.WinCheckBox templateControl) : base(templateControl, "Checked", true, true)
		{
		}

		protected CheckBoxEditor(Xceed.Editors.WinCheckBox templateControl, bool handleActivationClick) : base(templateControl, "Checked", true, handleActivationClick)
		{
		}
	}
}
