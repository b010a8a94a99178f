using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.Classes;
using XceedGrid = Xceed.Grid;
using GridEditors = Xceed.Grid.Editors;
using GridViewers = Xceed.Grid.Viewers;

namespace PrireLin.Components.GUI.Xceed.Grid.CellAdapters {
	/// <summary>
	/// <para>Provides a cell adapter for usage on ExtendedDataCells representing button controls.</para>
	/// <note type="note">This adapter supports only regular Buttons, but not CheckButtons.</note>
	/// </summary>
	/// <remarks>Text, Image and appearance and behaviour can be customized with values from the associated <see cref="ButtonCellData"/> data structure.</remarks>
	/// <example> The following code sample demonstrates how to make a column show button controls within the grid.
	/// <code lang="C#" title="Sample code for deploying a column of buttons">
	/// Column myButtonColumn  = new Column("neededButtons", typeof(ButtonCellData));
	/// myButtonColumn.CellAdapter = new ButtonCellAdapter();
	/// </code>
	/// <para>1) Set cell contents:</para>
	/// <code lang="C#" title="Sample code for filling the button column">
	/// Cell firstButtonCell = grid.Rows[0].Cells["neededButtons"];
	/// firstButtonCell.Value = new ButtonCellData("Create myFile.xml!");
	/// Cell secondCell= grid.Rows[1].Cells["neededButtons"];
	/// 
	/// Image logoImage = new Bitmap(GetType(), "myFile.gif");
	/// secondButtonCell.Value = new ButtonCellData(logoImage);
	/// </code>
	/// <para>2) Hook up event handler:</para>
	/// <code lang="C#" title="Sample code for receiving button click events">
	/// ButtonCellAdapter buttonAdapter = (myButtonColumn.CellAdapter as ButtonCellAdapter);
	/// buttonAdapter.Click += OnButtonClick;
	/// </code>
	/// <para>3) Provide event handler:</para>
	/// <code lang="C#" title="Sample code for responding to button clicks">
	/// private void OnButtonClick(object sender, EventArgs e)
	/// {
	/// 	ExtendedDataCell cell = sender as ExtendedDataCell;
	/// 	ButtonCellData cellData = cell.Value as ButtonCellData;
	/// 	if (cell.Column == grid.Columns["neededButtons"])
	/// 	{
	/// 		Debug.Assert(cellData.Text == "Create myFile.xml!");
	/// 		CreateMyFile();
	/// 		return;
	/// 	}
	/// 		
	/// 	Image logoImage = new Bitmap(GetType(), "myFile.gif");
	/// 	Debug.Assert(cellData.Image == logoImage);
	/// 	ShowHypelink("www.mydomain.com/mycode");
	/// }
	/// </code>
	/// </example>
	/// <seealso cref="ButtonCellData"/>
	/// <seealso cref="ExtendedDataCell"/>
	/// <seealso cref="ExtendedGridControl"/>
	public class ButtonCellAdapter : CellAdapterBase {
		#region Public Events
		/// <summary>
		/// Gets / sets an event handler that gets called whenever a click event on the associated cell has been fired.<para/>
		/// <b>Event handler signature:</b> public void OnButtonClick(object sender, EventArgs e);
		/// </summary>
		public event EventHandler Click;
		
		/// <summary>
		/// Gets / sets an event handler that gets called whenever a changed event on the associated cell has been fired.<para/>
		/// <b>Event handler signature:</b> public void OnButtonCheckedChanged(object sender, EventArgs e);
		/// </summary>
		public event EventHandler CheckedChanged;
		#endregion

		#region Public static members
		/// <summary>
		/// The data type to be used for columns having a ButtonCellAdapter assigned.
		/// </summary>
		public static readonly Type ColumnDataType = typeof(ButtonCellData);
		#endregion

		#region Private fields
		/// <summary>
		/// Defaults to false, so the first constructor always builds plain command buttons; only
		/// the second constructor can set it.
		/// </summary>
		private bool isCheckButton;
		private bool isReadOnly;
		#endregion

		#region Constructors
		/// <summary>
		/// <para>This constructor provides the possibility to create a cell adapter for a column, that is getting populated with ButtonCellData instances. Use this constructor if you simply need the possibility to catch button clicks.
		/// To customize look and feel, make modifications to the ButtonCellData instances, that are set to the cells of that column.</para>
		/// <para>Note: It does not make any sense to create CheckButtons with this constructor!</para>
		/// </summary>
		/// <param name="clickHandler">A pointer to the method, that should be triggered when a button on a cell of this column is being clicked. Pass <see langword="null"/> if not needed.</param>
		/// <param name="isReadOnly">Determines whether the button should render in disabled mode (as a simple OwnerDraw paint) or as a real button control.</param>
		public ButtonCellAdapter(EventHandler clickHandler = null, bool isReadOnly = false) {
			// The field already defaults to false, so only a true value needs storing.
			if (isReadOnly) {
				this.isReadOnly = true;
			}
			if (clickHandler != null) {
				this.Click += clickHandler;
			}
		}
		
		/// <summary>
		/// <para>This constructor provides the possibility to create a cell adapter for a column, that is getting populated with ButtonCellData instances. Use this constructor if you simply need the possibility to catch button 
		/// state changes (may it be either clicks or checked state changes.)</para>
		/// </summary>
		/// <param name="isCheckButton">Determines whether the resulting button is a CheckButton or a simple command button. Pass <see langword="true"/> for CheckButtons.</param>
		/// <param name="checkedChangedHandler">A pointer to the method, that should be triggered when a button on a cell of this column changes its checked state. Pass <see langword="null"/> if not needed.</param>
		/// <param name="isReadOnly">Determines whether the button should render in disabled mode (as a simple OwnerDraw paint) or as a real button control.</param>
		/// <exception cref="ArgumentException">Thrown whenever a <see cref="CheckedChanged"/> handler is passed while <see cref="isCheckButton"/> is passed false.</exception>
		public ButtonCellAdapter(bool isCheckButton, EventHandler checkedChangedHandler = null, bool isReadOnly = false) {
			// A checked-state handler can never fire for a plain button, so this combination is
			// rejected up front instead of being silently ignored.
			if (!isCheckButton && checkedChangedHandler != null) {
				throw new System.ArgumentException("It makes no sense to pass a 'checkedChangedHandler' when 'isCheckButton' argument is passed with 'false' value.");
			}
			
			this.isCheckButton = isCheckButton;
			if (isReadOnly) {
				this.isReadOnly = true;
			}
			if (checkedChangedHandler != null) {
				this.CheckedChanged += checkedChangedHandler;
			}
		}
		#endregion

		#region Overrides
		/// <inheritDoc/>
		public override ExtendedDataCell AssignedCell {
			get { return base.AssignedCell; }
			set {
				base.AssignedCell = value;
				
				// The cell must already belong to an ExtendedGridControl; any other grid yields
				// null here and the next dictionary access throws.
				ExtendedGridControl grid = (AssignedCell.GridControl as ExtendedGridControl);

				// Attach viewer instance
				object fixedIdentifier = (isCheckButton ? ButtonCellViewerManager.StaticIdentifierCheckButton : ButtonCellViewerManager.StaticIdentifier);
				// One viewer manager per button kind is shared by every cell of the grid, keyed by
				// a static identifier object, so assigning many cells creates only two viewer
				// controls at most.
				object viewerManager;
				if (!grid.CellManagers.TryGetValue(fixedIdentifier, out viewerManager)) {
					viewerManager = ButtonCellViewerManager.CreateInstance(isCheckButton);
					grid.CellManagers.Add(fixedIdentifier, viewerManager);
				}
				AssignedCell.CellViewerManager = (viewerManager as ButtonCellViewerManager);
				
				// Attach and configure editor instance, if possible
				if (isReadOnly) {
					// Without an editor manager the cell can only be painted by the viewer, which
					// then renders the button disabled.
					AssignedCell.CellEditorManager = null;
					AssignedCell.ReadOnly = true;
				}
				else {
					fixedIdentifier = (isCheckButton ? ButtonCellEditorManager.StaticIdentifierCheckButton : ButtonCellEditorManager.StaticIdentifier);
					object editorManager;
					if (!grid.CellManagers.TryGetValue(fixedIdentifier, out editorManager)) {
						editorManager = ButtonCellEditorManager.CreateInstance(isCheckButton);
						grid.CellManagers.Add(fixedIdentifier, editorManager);
					}
					AssignedCell.CellEditorManager = (editorManager as ButtonCellEditorManager);
					AssignedCell.ReadOnly = false;
					// The cell must be able to become current, otherwise the editor control is
					// never activated and clicks never reach the Click event.
					AssignedCell.CanBeCurrent = true;
				}
				
				// Set initial cell content.
				AssignedCell.Value = ButtonCellData.Empty;
			}
		}
		#endregion
		
		#region Private::Event handlers
		/// <summary>
		/// Raised with the cell as sender, not the editor control, so handlers can read the cell's
		/// column and ButtonCellData directly.
		/// </summary>
		private void CellEditorControl_Clicked(object sender, EventArgs e) {
			if (Click != null) {
				Click(AssignedCell, e);
			}
		}
		
		/// <summary>
		/// ButtonCellData is a struct, so the changed copy must be written back to the cell value;
		/// the write happens only on a real change to avoid re-raising value updates.
		/// </summary>
		private void CellEditorControl_CheckedChanged(object sender, EventArgs e) {
			
			ButtonCellData bcd=new ButtonCellData();
			if (AssignedCell.Value is ButtonCellData) {
				bcd = (ButtonCellData)AssignedCell.Value;
				bool isChecked = (sender as System.Windows.Forms.CheckBox).Checked;
				if (isChecked != bcd.Checked) {
					bcd.Checked = isChecked;
					AssignedCell.Value = bcd;
				}
			}
			
			if (CheckedChanged != null) {
				CheckedChanged(AssignedCell, e);
			}
		}
		#endregion
		
		#region Overrides::CellAdapterBase
		/// <inheritDoc/>
		public override PrireLin.Components.GUI.NativeControls.AdvancedTooltip.ITooltipTemplate GetTooltip(PrireLin.Components.GUI.NativeControls.AdvancedTooltip.TooltipEvent ttEvent) {
			// Tooltip text falls back from Tooltip to Text; when both are empty the base tooltip
			// is used.
			ExtendedDataCell cell = this.AssignedCell;
			if (cell != null && cell.Value is ButtonCellData) {
				ButtonCellData bcd = (ButtonCellData)cell.Value;
				string tooltip = null;
				if (!String.IsNullOrEmpty(bcd.Tooltip)) {
					tooltip = bcd.Tooltip;
				}
				else if (!String.IsNullOrEmpty(bcd.Text)) {
					tooltip = bcd.Text;
				}
				if (!String.IsNullOrEmpty(tooltip)) {
					PrireLin.Components.GUI.NativeControls.AdvancedTooltip.TooltipTemplate result = PrireLin.Components.GUI.NativeControls.AdvancedTooltip.TooltipTemplate.CreateByEvent(ttEvent, (Control)null);
					result.Text = tooltip;
					// Only position-based tooltips are moved to the cell bounds; other tooltip
					// positions keep their template placement.
					if (result.Position == PrireLin.Components.GUI.NativeControls.AdvancedTooltip.TooltipPosition.Position) {
						base.AlignTooltipTemplateToCell(result);
					}
					return result;
				}
			}
			return base.GetTooltip(ttEvent);
		}
		#endregion

		#region Private::XceedGrid::Viewers::CellViewerManager
		private class ButtonCellViewerManager : XceedGrid.Viewers.CellViewerManager {
			#region Static building members
			public static readonly object StaticIdentifier = new object();
			public static readonly object StaticIdentifierCheckButton = new object();
			
			public static ButtonCellViewerManager CreateInstance(bool isCheckButton) {
				ButtonBase ctrl;
				
				if (isCheckButton) {
					CheckBox c = new CheckBox();
					c.Appearance = Appearance.Button;
					ctrl = c;
				}
				else {
					Button b = new Button();
					b.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
					ctrl = b;
				}
				ctrl.BackColor = System.Drawing.SystemColors.Control;
				ctrl.UseVisualStyleBackColor = true;
				return new ButtonCellViewerManager(ctrl);
			}
			#endregion
			
			#region Private fields
			private bool isCheckButton;
			/// <summary>
			/// Negative height marks the size of an empty button as not yet measured.
			/// </summary>
			private Size emptyControlSize = new Size(-1, -1);
			#endregion
			
			#region Constructor
			protected ButtonCellViewerManager(Control ctrl) : base(ctrl, String.Empty) {
				this.isCheckButton = (ctrl is CheckBox);
				// Measures the bare button once with no text and no image, giving the chrome size
				// used to detect image-only buttons in GetFittedHeightCore.
				if (emptyControlSize.Height < 0) {
					ButtonBase bb = (ctrl as ButtonBase);
					bb.Text = String.Empty;
					bb.Image = null;
					emptyControlSize = bb.GetPreferredSize(SizeUtils.MaxSize);
				}
			}
			#endregion
			
			#region Overrides
			protected override int GetFittedHeightCore(XceedGrid.Cell cell, XceedGrid.AutoHeightMode mode, int cellDisplayWidth, Graphics graphics, bool printing) {
				SetControlAppearanceCore(cell);
				SetControlValueCore(cell);
				// The control is loaded with this cell's appearance and value first, because one
				// shared control measures every cell.
				int controlHeight = this.Control.GetPreferredSize(new Size(cellDisplayWidth, Int32.MaxValue)).Height;
				if (cell.Value is ButtonCellData) {
					ButtonCellData bcd = (ButtonCellData)cell.Value;
					// Example: a 16 pixel image on a button whose empty height is 6 gives 22; that
					// exact match is treated as an image-only measurement and gets 2 extra pixels.
					if (bcd.Image != null && controlHeight == bcd.Image.Height + emptyControlSize.Height) {
						// That is necessary, since for buttons, that only contain an image, the .GetPreferredSize() method
						// calcualtes extremely strange values while having an image assigned. For sure it has something to do
						// with the fact, that the GetPreferredSize() approach seems to bring no reliable results for buttons.
						controlHeight += 2;
					}
				}
				return controlHeight;
			}
			
			protected override void SetControlAppearanceCore(XceedGrid.Cell cell) {
				this.Control.ForeColor = cell.ForeColor;
				this.Control.Font = cell.Font;
				// Cells draw disabled when they are read-only or cannot be edited.
				this.Control.Enabled = (!cell.ReadOnly && cell.CanBeCurrent);
			}
			
			protected override void SetControlValueCore(XceedGrid.Cell cell) {
				ButtonBase bb = (this.Control as ButtonBase);
				if (bb != null && cell.Value is ButtonCellData) {
					ButtonCellData bcd = (ButtonCellData)cell.Value;
					bb.Text = bcd.Text;
					// A zero alignment means the struct was default-initialised, so centred
					// alignment is used instead of an invalid value.
					bb.TextAlign = (bcd.TextAlign == 0 ? ContentAlignment.MiddleCenter : bcd.TextAlign);
					bb.Image = bcd.Image;
					bb.ImageAlign = (bcd.ImageAlign == 0 ? ContentAlignment.MiddleCenter : bcd.ImageAlign);
					bb.TextImageRelation = bcd.TextImageRelation;
					if (isCheckButton) {
						(bb as CheckBox).Checked = bcd.Checked;
					}
				}
			}
			
			protected override void PaintCellForeground(XceedGrid.Cell cell, XceedGrid.GridPaintEventArgs e, ref bool handled) {
				// The shared viewer control needs a parent before it can paint, and is attached
				// lazily to the grid's viewer container on first paint.
				if (this.Control.Parent == null) {
					this.Control.Parent = (cell.GridControl as ExtendedGridControl).CellViewerContainer;
				}
				base.PaintCellForeground(cell, e, ref handled);
			}
			#endregion
		}
		#endregion
		
		#region Private::XceedGrid::Editors::CellEditorManager
		private class ButtonCellEditorManager : XceedGrid.Editors.CellEditorManager {
			#region Static building members
			public static readonly object StaticIdentifier = new object();
			public static readonly object StaticIdentifierCheckButton = new object();
			
			public static ButtonCellEditorManager CreateInstance(bool isCheckButton) {
				ButtonBase ctrl;
				
				if (isCheckButton) {
					AdvancedCheckBox c = new AdvancedCheckBox();
					c.Appearance = Appearance.Button;
					ctrl = c;
				}
				else {
					ctrl = new Button();
				}
				ctrl.BackColor = System.Drawing.SystemColors.Control;
				ctrl.UseVisualStyleBackColor = true;
				return new ButtonCellEditorManager(ctrl);
			}
			#endregion
			
			private bool isCheckButton;
			/// <summary>
			/// The extra true arguments are passed through to the grid editor base unchanged.
			/// </summary>
			protected ButtonCellEditorManager(Control ctrl) : base(ctrl, String.Empty, true, true) {
				this.isCheckButton = (ctrl is CheckBox);
			}
			
			/// <summary>
			/// Editors are shared across cells, so the adapter is looked up from each cell rather
			/// than stored on the manager.
			/// </summary>
			private ButtonCellAdapter GetCellAdapterFromCell(XceedGrid.Cell cell) {
				ExtendedDataCell edc = (cell as ExtendedDataCell);
				if (edc != null) {
					ButtonCellAdapter bca = (edc.CellAdapter as ButtonCellAdapter);
					if (bca != null) {
						return bca;
					}
				}
				throw new InvalidOperationException("ButtonCellEditorManager may only be used in conjunction with ExtendedDataCells having a ButtonCellAdapter assigned!");
			}
			
			#region Overrides
			protected override int GetFittedHeightCore(Control control, XceedGrid.Cell cell, XceedGrid.AutoHeightMode mode, int cellDisplayWidth, Graphics graphics, bool printing) {
				SetControlAppearanceCore(control, cell);
				SetControlValueCore(control, cell);
				return control.GetPreferredSize(new Size(cellDisplayWidth, Int32.MaxValue)).Height;
			}
			
			protected override void SetControlAppearanceCore(Control control, XceedGrid.Cell cell) {
				control.ForeColor = cell.ForeColor;
				control.Font = cell.Font;
				control.Enabled = (!cell.ReadOnly && cell.CanBeCurrent);
			}
			
			protected override void SetControlValueCore(Control control, XceedGrid.Cell cell) {
				ButtonBase bb = (control as ButtonBase);
				if (bb != null && cell.Value is ButtonCellData) {
					ButtonCellData bcd = (ButtonCellData)cell.Value;
					bb.Text = bcd.Text;
					bb.TextAlign = (bcd.TextAlign == 0 ? ContentAlignment.MiddleCenter : bcd.TextAlign);
					bb.Image = bcd.Image;
					bb.ImageAlign = (bcd.ImageAlign == 0 ? ContentAlignment.MiddleCenter : bcd.ImageAlign);
					bb.TextImageRelation = bcd.TextImageRelation;
					if (isCheckButton) {
						(bb as CheckBox).Checked = bcd.Checked;
					}
				}
			}

			/// <summary>
			/// For check buttons the control's checked state is copied into the cell's struct and
			/// returned as the new value; plain buttons return the value unchanged.
			/// </summary>
			protected override object GetControlValueCore(Control control, XceedGrid.Cell cell, Type returnDataType) {
				if (isCheckButton && cell.Value is ButtonCellData) {
					ButtonCellData bcd = (ButtonCellData)cell.Value;
					bcd.Checked = (control as CheckBox).Checked;
					return bcd;
				}
				return cell.Value;
			}
			
			protected override bool IsActivationKeyCore(XceedGrid.Cell cell, Keys keyData) {
				// Space activates the editor so the button can be pressed from the keyboard.
				if (keyData == Keys.Space) {
					return true;
				}
				return base.IsActivationKeyCore(cell, keyData);
			}
			
			protected override void ActivateControlCore(Control control, XceedGrid.Cell cell) {
				base.ActivateControlCore(control, cell);
				ButtonCellAdapter bca = GetCellAdapterFromCell(cell);
				// Microsoft-Buttons alone seem to be completely ignoring the egg-timer and lock cursor if a click results in a longlasting event. Therefore we need to fire that event ourselves to enable that feature.
				control.Click += bca.CellEditorControl_Clicked;
				// The order matters: the adapter's Click runs before control_Click clears the
				// stored mouse position.
				control.Click += control_Click;
				control.MouseDown += control_MouseDown;
				control.MouseUp += control_MouseUp;
				control.MouseLeave += control_MouseLeave;
				if (isCheckButton) {
					(control as CheckBox).CheckedChanged += bca.CellEditorControl_CheckedChanged;
				}
			}
			
			#region 1st part of remoting functionality for AdvancedCheckControl for correct behaviour in Xceed grid.
			/// <summary>
			/// Screen position at mouse down; null means no press is pending, so MouseUp does
			/// nothing.
			/// </summary>
			private Point? mouseScreenLocation = null;
			private void control_MouseDown(object sender, MouseEventArgs e) {
				mouseScreenLocation = Cursor.Position;
			}
			private void control_Click(object sender, EventArgs e) {
				mouseScreenLocation = null;
			}
			private void control_MouseLeave(object sender, EventArgs e) {
				mouseScreenLocation = null;
			}
			/// <summary>
			/// A release within one pixel of the press point is turned into a click; leaving the
			/// control, a normal Click, or deactivation cancels it.
			/// </summary>
			private void control_MouseUp(object sender, MouseEventArgs e) {
				if (mouseScreenLocation != null) {
					Point current = Cursor.Position;
					if (current.X >= (mouseScreenLocation.Value.X - 1) && current.X <= (mouseScreenLocation.Value.X + 1) && current.Y >= (mouseScreenLocation.Value.Y - 1) && current.Y <= (mouseScreenLocation.Value.Y + 1)) {
						// We only want to call this, if the mouse did not move while pressed. (Allowing a tolerance of +- 1 pixel)
						if (isCheckButton) {
							(sender as AdvancedCheckBox).RemoteMouseClick(e);
						}
						else {
							(sender as Button).PerformClick();
						}
					}
					mouseScreenLocation = null;
				}
			}
			#endregion

			/// <summary>
			/// Every handler added in ActivateControlCore is removed here, otherwise the shared
			/// editor control would raise events for cells it no longer edits.
			/// </summary>
			protected override void DeactivateControlCore(Control control, XceedGrid.Cell cell) {
				ButtonCellAdapter bca = GetCellAdapterFromCell(cell);
				control.Click -= bca.CellEditorControl_Clicked;
				control.Click -= control_Click;
				control.MouseDown -= control_MouseDown;
				control.MouseUp -= control_MouseUp;
				control.MouseLeave -= control_MouseLeave;
				mouseScreenLocation = null;
				if (isCheckButton) {
					(control as CheckBox).CheckedChanged -= bca.CellEditorControl_CheckedChanged;
				}
				base.DeactivateControlCore(control, cell);
			}
			#endregion
		}
		#endregion
	}
}
