/*
 * Binds one text-capable data type adapter to a grid cell and keeps the cell's look, editability
 * and value in step with it. State events from the adapter switch the cell between a hidden
 * read-only default and a visible read-only or editable state. They also install viewer and editor
 * managers that are cached once per grid control and shared by every text cell on it. Value, unit
 * and reset events write the adapter's sort value into the cell and repaint it. The nested viewer
 * builds the displayed text from the adapter, and the nested editor feeds text box keystrokes back
 * into the adapter between EditBegin and EditDone.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using PrireLin.Frameworks.GUIBase.DataTypeAdapters;
using Xceed.Grid;
using Xceed.Editors;
using System.Windows.Forms;
using HorizontalAlignment = System.Windows.Forms.HorizontalAlignment;
using Xceed.Grid.Viewers;
using Xceed.Grid.Editors;
using PrireLin.Components.GUI.Xceed.Grid;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Grid.CellAdapters
{
	public class TextCellAdapter : CodiaCellAdapterBase
	{
		/// <summary>
		/// Typed as object because the cell stores whatever StringSortValue returns; the value is
		/// applied to the parent column of each assigned cell.
		/// </summary>
		public static readonly System.Type ColumnDataType = typeof(object);

		private DataTypeAdapterBase dataTypeAdapter;
		/// <summary>
		/// Non-null only between editor activation and deactivation; the tooltip handler uses it to
		/// anchor edit tooltips to the text box.
		/// </summary>
		private System.Windows.Forms.Control editorControl;
		bool addUnitToValue;
		string customFormatString;

		public TextCellAdapter(DataTypeAdapterBase dataTypeAdapter, bool addUnitToValue = false)
		{
			// Null also fails this test, so after construction the field is never null and the
			// later `as ITextAdapter` casts cannot yield null. The adapter starts ReadOnly until a
			// visible, enabled, writable state arrives.
			if (!(dataTypeAdapter is ITextAdapter))
				throw new System.ArgumentException("dataTypeAdapter must be of type ITextAdapter", "dataTypeAdapter");
			this.dataTypeAdapter = dataTypeAdapter;
			this.dataTypeAdapter.ControlType = PrireLin.Frameworks.GUIBase.AggregationClasses.ParameterControlType.ReadOnly;
			this.dataTypeAdapter.StateChanged += dataTypeAdapter_StateChanged;
			this.dataTypeAdapter.ValueChanged += dataTypeAdapter_ValueChanged;
			this.dataTypeAdapter.ObtainEditTooltipLocation += dataTypeAdapter_ObtainEditTooltipLocation;
			this.dataTypeAdapter.Reseted += dataTypeAdapter_Reseted;
			// The field starts false, so passing false changes nothing, while passing true
			// subscribes UnitChanged through the setter.
			this.AddUnitToValue = addUnitToValue;
		}

		public override DataTypeAdapterBaseBase[] DataTypeAdapters
		{
			// A new one-element array is built on each call.
			get { return new DataTypeAdapterBaseBase[] { this.dataTypeAdapter }; }
		}

		#region GridElement members

		public override ExtendedDataCell AssignedCell
		{
			get
			{
				return base.AssignedCell;
			}
			set
			{
				// Puts the cell into the same hidden, read-only, non-current state that an
				// invisible StateChanged produces. Viewer and editor managers stay null until the
				// first visible state event installs them.
				if (value == null) throw new System.ArgumentNullException("AssignedCell");

				base.AssignedCell = value;

				//Default settings
				this.AssignedCell.ParentColumn.DataType = ColumnDataType;
				this.AssignedCell.CellViewerManager = null;
				this.AssignedCell.CellEditorManager = null;
				this.AssignedCell.CellAdapterForeColor = SystemColors.GrayText;
				this.AssignedCell.ReadOnly = true;
				this.AssignedCell.CanBeCurrent = false;
				this.SetCellAdapterBackColor(false, true, false);

				// A comparer already set on the column is kept; only a column without one gets the
				// null-first text comparer.
				if (this.AssignedCell.ParentColumn.DataComparer == null)
					this.AssignedCell.ParentColumn.DataComparer = new TextCellComparer();

				// Only a CodiaCell supplies the state summarizer and root path; for any other
				// ExtendedDataCell, DataPathValid is left untouched.
				CodiaCell assignedCell = value as CodiaCell;
				if (assignedCell != null)
				{
					this.dataTypeAdapter.StateSummarizer = assignedCell;
					this.dataTypeAdapter.RootPathProvider = assignedCell;
					// The cell serves as root path and state summarizer, so the adapter's data
					// path only resolves once it sits in a BrinolinCell.
					this.dataTypeAdapter.DataPathValid = true;
				}
			}
		}

		public override bool IsDefaultHorizontalAlignmentDefined
		{
			// Always true, because the constructor guarantees a non-null adapter.
			get { return this.dataTypeAdapter != null; }
		}

		public override HorizontalAlignment DefaultHorizontalAlignment
		{
			get
			{
				ITextAdapter textAdapter = this.dataTypeAdapter as ITextAdapter;
				if (textAdapter != null)
				{
					return textAdapter.DefaultStringAlignment;
				}
				else
				{
					return base.DefaultHorizontalAlignment;
				}
			}
		}

		public override bool IsDefaultWordWrapDefined
		{
			get { return this.dataTypeAdapter != null; }
		}

		public override bool DefaultWordWrap
		{
			get
			{
				ITextAdapter textAdapter = this.dataTypeAdapter as ITextAdapter;
				if (textAdapter != null)
				{
					return textAdapter.DefaultWordWrap;
				}
				else
				{
					return base.DefaultWordWrap;
				}
			}
		}

		public bool AddUnitToValue
		{
			get { return this.addUnitToValue; }
			set
			{
				// The handler is removed before the flag changes and added after it, so at most
				// one UnitChanged subscription exists. For example, false to true subscribes, true
				// to false unsubscribes, and setting true twice does nothing. Invalidate redraws
				// the cell with or without the unit.
				if (value != this.addUnitToValue)
				{
					if (this.addUnitToValue)
					{
						this.dataTypeAdapter.UnitChanged -= dataTypeAdapter_UnitChanged;
					}
					this.addUnitToValue = value;
					if (this.addUnitToValue)
					{
						this.dataTypeAdapter.UnitChanged += dataTypeAdapter_UnitChanged;
					}
					if (this.AssignedCell != null)
					{
						this.AssignedCell.Invalidate();
					}
				}
			}
		}

		public string CustomFormatString
		{
			get { return this.customFormatString; }
			set
			{
				// Used as a String.Format pattern where {0} is the text, already including the
				// unit when AddUnitToValue is set, and {1} is the unit. For example, "[{0}]" with
				// "5" and unit "mm" gives "[5 mm]".
				if (value != this.customFormatString)
				{
					this.customFormatString = value;
					if (this.AssignedCell != null)
					{
						this.AssignedCell.Invalidate();
					}
				}
			}
		}

		#endregion

		#region DataTypeAdapter members

		/// <summary>
		/// Handles three independent decisions: visibility, then writability, then enabled state.
		/// An invisible state clears the value and returns to the defaults set on assignment, so
		/// the later steps are skipped.
		/// </summary>
		private void dataTypeAdapter_StateChanged(object sender, PrireLin.Components.GUI.NativeControls.ControlStateChangedEventArgs e)
		{
			if (!e.Visible)
			{
				this.AssignedCell.Value = null;

				this.AssignedCell.CellViewerManager = null;
				this.AssignedCell.CellEditorManager = null;
				this.AssignedCell.CellAdapterForeColor = SystemColors.GrayText;
				this.AssignedCell.CanBeCurrent = false;
				this.AssignedCell.ReadOnly = true;

				this.SetCellAdapterBackColor(false, true, false);
				this.dataTypeAdapter.ControlType = PrireLin.Frameworks.GUIBase.AggregationClasses.ParameterControlType.ReadOnly;
				return;
			}

			// The viewer is looked up in the grid's CellManagers under a static key, so one
			// instance serves all text cells on that grid. The current value is pushed right away
			// because ValueChanged ignores cells that have no viewer yet.
			if (this.AssignedCell.CellViewerManager == null)
			{
				ExtendedGridControl gridControl = this.AssignedCell.GridControl as ExtendedGridControl;
				object textCellViewerManager;
				if (!gridControl.CellManagers.TryGetValue(TextCellViewerManager.StaticIdentifier, out textCellViewerManager))
				{
					textCellViewerManager = new TextCellViewerManager();
					gridControl.CellManagers.Add(TextCellViewerManager.StaticIdentifier, textCellViewerManager);
				}
				this.AssignedCell.CellViewerManager = textCellViewerManager as TextCellViewerManager;
				this.dataTypeAdapter_ValueChanged(this, EventArgs.Empty);
			}

			// Disabled, read-only, or a string value the adapter cannot write all lead to a
			// read-only cell. An editor manager installed earlier stays in place, but the
			// read-only flag blocks editing.
			if (!e.Enabled || e.ReadOnly || !(this.dataTypeAdapter as ITextAdapter).StringValueWritable)
			{
				this.SetCellAdapterBackColor(true, e.Enabled, e.ReadOnly || !(this.dataTypeAdapter as ITextAdapter).StringValueWritable);
				this.AssignedCell.ReadOnly = true;
				this.dataTypeAdapter.ControlType = PrireLin.Frameworks.GUIBase.AggregationClasses.ParameterControlType.ReadOnly;
			}
			else
			{
				// The editor manager is installed lazily and shared per grid, the same way as the
				// viewer.
				if (this.AssignedCell.CellEditorManager == null)
				{
					ExtendedGridControl gridControl = this.AssignedCell.GridControl as ExtendedGridControl;
					object textCellEditorManager;
					if (!gridControl.CellManagers.TryGetValue(TextCellEditorManager.StaticIdentifier, out textCellEditorManager))
					{
						textCellEditorManager = new TextCellEditorManager();
						gridControl.CellManagers.Add(TextCellEditorManager.StaticIdentifier, textCellEditorManager);
					}
					this.AssignedCell.CellEditorManager = textCellEditorManager as TextCellEditorManager;
				}

				this.SetCellAdapterBackColor(true, true, false);
				// Restores the cell's default read-only setting instead of forcing it to false.
				this.AssignedCell.ResetReadOnly();
				this.dataTypeAdapter.ControlType = PrireLin.Frameworks.GUIBase.AggregationClasses.ParameterControlType.UserChangeable;
			}

			// The enabled state is applied separately from writability: a disabled cell always
			// gets gray text and cannot become current.
			if (!e.Enabled)
			{
				this.AssignedCell.CellAdapterForeColor = SystemColors.GrayText;
				this.AssignedCell.CanBeCurrent = false;
			}
			else
			{
				this.AssignedCell.ResetCellAdapterForeColor();
				this.AssignedCell.ResetCanBeCurrent();
			}
		}

		/// <summary>
		/// The cell stores StringSortValue, which sorting uses, while the displayed text comes from
		/// CellViewerManager_Text. When SetValueConfirmed returns false, the cell is repainted
		/// explicitly so the text still refreshes. Before a viewer exists the event is ignored, and
		/// StateChanged catches up later.
		/// </summary>
		private void dataTypeAdapter_ValueChanged(object sender, EventArgs e)
		{
			if ((this.AssignedCell.CellViewerManager != null) &&
				(!this.AssignedCell.SetValueConfirmed((this.dataTypeAdapter as ITextAdapter).StringSortValue)))
			{
				this.AssignedCell.SmartInvalidate2(false, true);
			}
		}

		/// <summary>
		/// Subscribed only while AddUnitToValue is true.
		/// </summary>
		private void dataTypeAdapter_UnitChanged(object sender, EventArgs e)
		{
			if (this.AssignedCell.CellViewerManager != null)
			{
				this.AssignedCell.SmartInvalidate2(false, true);
			}
		}

		/// <summary>
		/// Stores null, which the column comparer sorts before all other values.
		/// </summary>
		private void dataTypeAdapter_Reseted(object sender, EventArgs e)
		{
			if ((this.AssignedCell.CellViewerManager != null) &&
				(!this.AssignedCell.SetValueConfirmed(null)))
			{
				this.AssignedCell.SmartInvalidate2(false, true);
			}
		}

		private void dataTypeAdapter_ObtainEditTooltipLocation(object sender, PrireLin.Components.GUI.NativeControls.AdvancedTooltip.TooltipLocationEventArgs e)
		{
			// While editing, the tooltip sits at the top left of the text box; otherwise it hangs
			// below the cell's bottom-left screen corner.
			if (this.editorControl != null)
			{
				e.Position = TooltipPosition.TopLeft;
				e.PositioningControl = this.editorControl;
			}
			else
			{
				System.Drawing.Rectangle cellScreenRect = this.CellScreenRect;
				e.Position = TooltipPosition.BelowLeft;
				e.PositioningPoint = new System.Drawing.Point(cellScreenRect.Left, cellScreenRect.Bottom);
			}
		}

		#endregion

		private string CellViewerManager_Text
		{
			get
			{
				// For example, StringValue "12", unit "kg" and AddUnitToValue give "12 kg", and a
				// format of "{1}: {0}" then gives "kg: 12 kg". A null StringValue with a unit
				// becomes " kg", because null concatenates as empty.
				string text = (this.dataTypeAdapter as ITextAdapter).StringValue;
				if (this.addUnitToValue && !String.IsNullOrEmpty(this.dataTypeAdapter.Unit))
				{
					text += " " + this.dataTypeAdapter.Unit;
				}
				if (!String.IsNullOrEmpty(this.customFormatString))
				{
					text = String.Format(this.customFormatString, text, this.dataTypeAdapter.Unit);
				}
				return text;
			}
		}

		private string CellEditorControl_InitialValue
		{
			// The editor starts from the plain string value, without unit or format, unlike the
			// viewer text.
			get { return (this.dataTypeAdapter as ITextAdapter).StringValue; }
		}

		private void CellEditorManager_ActivateControlCore(Control editorControl)
		{
			// The editor is stored before EditBegin, so anything raised during EditBegin already
			// sees the active editor.
			this.editorControl = editorControl;
			this.dataTypeAdapter.EditBegin();
		}

		/// <summary>
		/// Each text change writes the raw text into the adapter, so the adapter sees every
		/// intermediate value, not only the committed one.
		/// </summary>
		private void CellEditorControl_TextChanged(object sender, EventArgs e)
		{
			(this.dataTypeAdapter as ITextAdapter).StringValue = (this.editorControl as WinTextBox).TextBoxArea.RawText;
		}

		private void CellEditorControl_KeyDown(object sender, KeyEventArgs e)
		{
			this.dataTypeAdapter.EditKeyDown(sender, e);
		}

		private object CellEditorControl_FinalValue
		{
			// On commit, the cell gets the adapter's sort value, which already reflects the typed
			// text through TextChanged, rather than the text box contents.
			get { return (this.dataTypeAdapter as ITextAdapter).StringSortValue; }
		}

		private void CellEditorManager_DeactivateControlCore(Control editorControl)
		{
			// editorControl is still set while EditDone runs and is cleared only afterwards.
			this.dataTypeAdapter.EditDone();
			this.editorControl = null;
		}

		#region GetTooltip

		public override ITooltipTemplate GetTooltip(TooltipEvent ttEvent)
		{
			ITooltipTemplate ttTemplate = this.GetTooltip(ttEvent, this.dataTypeAdapter);
			// The adapter's tooltip takes precedence, and the base tooltip is used only when the
			// adapter yields none.
			return (ttTemplate != null) ? ttTemplate : base.GetTooltip(ttEvent);
		}

		#endregion

		public override void GetAccessibleObjects(System.Collections.Specialized.StringCollection objectIdentifiers)
		{
			base.GetAccessibleObjects(objectIdentifiers);
			// Adds value, unit and parameter-state entries on top of the base identifiers.
			objectIdentifiers.Add(MsaaValueIdentifier);
			objectIdentifiers.Add(MsaaUnitIdentifier);
			objectIdentifiers.Add(MsaaParameterStateIdentifier);
		}

		public override object GetAccessibleObject(string objectIdentifier)
		{
			switch (objectIdentifier)
			{
				case MsaaValueIdentifier:
					// Null values are reported as empty strings.
					return (this.dataTypeAdapter as ITextAdapter).StringValue ?? "";

				case MsaaUnitIdentifier:
					return this.dataTypeAdapter.Unit ?? "";

				case MsaaParameterStateIdentifier:
					return this.dataTypeAdapter.DataState.ToString() ?? "";

				default:
					return base.GetAccessibleObject(objectIdentifier);
			}
		}
		/// <summary>
		/// Holds no per-cell state: for each cell it draws, it resolves that cell's adapter and
		/// ignores the value argument entirely.
		/// </summary>
		private class TextCellViewerManager : TextViewer
		{
			public static readonly object StaticIdentifier = new object();

			private TextCellAdapter GetCellAdapterFromCell(Cell cell)
			{
				ExtendedDataCell extendedDataCell = cell as ExtendedDataCell;
				if (extendedDataCell != null)
				{
					TextCellAdapter cellAdapter = extendedDataCell.CellAdapter as TextCellAdapter;
					if (cellAdapter != null)
					{
						return cellAdapter;
					}
				}
				// Any cell that is not an ExtendedDataCell carrying a TextCellAdapter is rejected
				// with an exception.
				throw new InvalidOperationException("TextCellEditorManager may only be used in conjunction with ExtendedDataCells having a TextCellAdapter assigned!");
			}

			protected override string GetTextCore(object value, CellTextFormatInfo formatInfo, GridElement gridElement)
			{
				TextCellAdapter cellAdapter = this.GetCellAdapterFromCell(gridElement as Cell);
				return cellAdapter.CellViewerManager_Text ?? "";
			}
		}

		private class TextCellEditorManager : TextEditor
		{
			public static readonly object StaticIdentifier = new object();

			private TextCellAdapter GetCellAdapterFromCell(Cell cell)
			{
				ExtendedDataCell extendedDataCell = cell as ExtendedDataCell;
				if (extendedDataCell != null)
				{
					TextCellAdapter cellAdapter = extendedDataCell.CellAdapter as TextCellAdapter;
					if (cellAdapter != null)
					{
						return cellAdapter;
					}
				}
				throw new InvalidOperationException("TextCellEditorManager may only be used in conjunction with ExtendedDataCells having a TextCellAdapter assigned!");
			}

			protected override void SetControlAppearanceCore(Control control, Cell cell)
			{
				base.SetControlAppearanceCore(control, cell);
				// The text box always gets the window background, whatever gray or tinted back
				// color the adapter gave the cell.
				control.BackColor = SystemColors.Window;
			}

			protected override void SetControlValueCore(Control control, Cell cell)
			{
				TextCellAdapter cellAdapter = this.GetCellAdapterFromCell(cell);
				(control as WinTextBox).TextBoxArea.RawText = cellAdapter.CellEditorControl_InitialValue;
			}

			protected override void ActivateControlCore(Control control, Cell cell)
			{
				TextCellAdapter cellAdapter = this.GetCellAdapterFromCell(cell);
				// The adapter is told editing began before the text box events are wired, and the
				// base activation runs last.
				cellAdapter.CellEditorManager_ActivateControlCore(control);
				((control as WinTextBox).TextBoxArea as Control).TextChanged += cellAdapter.CellEditorControl_TextChanged;
				((control as WinTextBox).TextBoxArea as Control).KeyDown += cellAdapter.CellEditorControl_KeyDown;
				base.ActivateControlCore(control, cell);
			}

			protected override object GetControlValueCore(Control control, Cell cell, Type returnDataType)
			{
				TextCellAdapter cellAdapter = this.GetCellAdapterFromCell(cell);
				// Ignores the control and the requested type and returns the adapter's sort value.
				return cellAdapter.CellEditorControl_FinalValue;
			}

			protected override void DeactivateControlCore(Control control, Cell cell)
			{
				// The same handlers are detached before EditDone, so later text box changes no
				// longer reach the adapter.
				TextCellAdapter cellAdapter = this.GetCellAdapterFromCell(cell);
				((control as WinTextBox).TextBoxArea as Control).TextChanged -= cellAdapter.CellEditorControl_TextChanged;
				((control as WinTextBox).TextBoxArea as Control).KeyDown -= cellAdapter.CellEditorControl_KeyDown;
				cellAdapter.CellEditorManager_DeactivateControlCore(control);
				base.DeactivateControlCore(control, cell);
			}
		}

		private class TextCellComparer : System.Collections.IComparer
		{
			#region IComparer Members

			/// <summary>
			/// Null and DBNull are equal to each other and sort before everything else. Otherwise
			/// x's CompareTo is used, then y's CompareTo with the sign reversed, and 0 if neither
			/// is comparable.
			/// </summary>
			public int Compare(object x, object y)
			{
				if ((x == null) || (x == DBNull.Value))
				{
					if ((y == null) || (y == DBNull.Value))
					{
						return 0;
					}
					else
					{
						return -1;
					}
				}
				else
				{
					if ((y == null) || (y == DBNull.Value))
					{
						return 1;
					}
					else
					{
						try
						{
							// if x is IComparable we should call its CompareTo method
							IComparable comparable = x as IComparable;
							if (comparable != null)
							{
								return comparable.CompareTo(y);
							}

							// if y is IComparable we should call its CompareTo method
							// with reversed sign
							comparable = y as IComparable;
							if (comparable != null)
							{
								return -comparable.CompareTo(x);
							}

							return 0;
						}
						catch
						{
							// try converting to numbers
							try
							{
								IConvertible xConvertible = x as IConvertible;
								IConvertible yConvertible = y as IConvertible;
								if ((xConvertible != null) && (yConvertible != null))
								{
									Double xValue = xConvertible.ToDouble(null);
									Double yValue = yConvertible.ToDouble(null);

									return xValue.CompareTo(yValue);
								}
							}
							catch
							{
							}
							
							// fallback: compare text
							return x.ToString().CompareTo(y.ToString());
						}
					}
				}
			}

			#endregion
		}
	}
}
