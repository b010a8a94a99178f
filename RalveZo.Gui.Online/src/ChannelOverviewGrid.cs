/*
 * Builds a read-only overview grid with one row per analog input block and five columns: label,
 * diagnostic state, output value, actual mode and simulation flag. The constructor runs
 * InitializeComponent and then CreateGrid. CreateGrid, between BeginInit and EndInit, adds the
 * columns, disables sorting and adds eight rows. Each row is bound to AIFunctionBlock[i], and each
 * of its cells gets a read-only adapter. OnInitialize later sets the column titles from the
 * resource manager, so the column fields must already exist when it runs.
 */
using System.ComponentModel;
using System.Windows.Forms;
using PrireLin;
using PrireLin.Frameworks;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.StandardControls.Grid;
using PrireLin.Frameworks.GUIBase.StandardControls.Grid.CellAdapters;
using PrireLin.Frameworks.GUIBase.DataTypeAdapters;


namespace RalveZo.Gui.Online
{
	public class ChannelOverviewGrid : PrireLin.Frameworks.GUIBase.StandardControls.Grid.CodiaGrid
	{
		/// <summary>
		/// Created in InitializeComponent and released in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// The columns are kept as fields because the row loop indexes cells by them and
		/// OnInitialize sets their titles.
		/// </summary>
		private PrireLin.Frameworks.GUIBase.StandardControls.Grid.CodiaColumn columnChannelLabel;
		private PrireLin.Frameworks.GUIBase.StandardControls.Grid.CodiaColumn columnChannelDiagState;
		private PrireLin.Frameworks.GUIBase.StandardControls.Grid.CodiaColumn columnChannelOutValue;
		private PrireLin.Frameworks.GUIBase.StandardControls.Grid.CodiaColumn columnChannelActualMode;
		private PrireLin.Frameworks.GUIBase.StandardControls.Grid.CodiaColumn columnChannelSimulationEnabled;
		
		/// <summary>
		/// Holds the eight rows; each row's index is the same number as the block index in its data
		/// path.
		/// </summary>
		private PrireLin.Frameworks.GUIBase.StandardControls.Grid.CodiaRow[] channelRows;
		
		
		protected override void Dispose(bool disposing)
		{
			// The container is disposed only on an explicit dispose (disposing is true); the base
			// class is called in either case.
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}
		
		#region Windows Forms Designer generated code
		private void InitializeComponent(){
			this.components = new System.ComponentModel.Container();
		}
		#endregion
		
		
		public ChannelOverviewGrid()
		{
			InitializeComponent();
			
			// CreateGrid must run here so that the column fields are non-null before OnInitialize
			// dereferences them.
			CreateGrid();
		}
		
		private void CreateGrid()
		{
			// Everything up to the EndInit call at the end of this method is built inside this
			// Begin/End pair.
			BeginInit();
			
			// build the columns and add them to the grid
			columnChannelLabel = new PrireLin.Frameworks.GUIBase.StandardControls.Grid.CodiaColumn("Label", TextCellAdapter.ColumnDataType);
			// Column paths carry no block index; the index appears only in each row's path.
			columnChannelLabel.DataPath = new DataPath("TaggedChannelName");
			columnChannelLabel.DataPathValid = true;
			columnChannelLabel.Width = 150;
			
			columnChannelDiagState = new PrireLin.Frameworks.GUIBase.StandardControls.Grid.CodiaColumn("DiagState", ImageCellAdapter.ColumnDataType);
			// This path has a different shape from the other column paths: it starts with ^[x] and
			// indexes Channels[x].
			columnChannelDiagState.DataPath = new DataPath("^[x].PhysicalBlock.NE107_STATUS_ARRAY.Channels[x].OverallStatus");
			columnChannelDiagState.DataPathValid = true;
			columnChannelDiagState.Width = 32;
			
			columnChannelOutValue = new PrireLin.Frameworks.GUIBase.StandardControls.Grid.CodiaColumn("Out", TextCellAdapter.ColumnDataType);
			columnChannelOutValue.DataPath = new DataPath("OUT.Value");
			columnChannelOutValue.DataPathValid = true;
			columnChannelOutValue.Width = 120;
			
			columnChannelActualMode = new PrireLin.Frameworks.GUIBase.StandardControls.Grid.CodiaColumn("ActualMode", TextCellAdapter.ColumnDataType);
			columnChannelActualMode.DataPath = new DataPath("StdBlockParameters.MODE_BLK.Actual");
			columnChannelActualMode.DataPathValid = true;
			columnChannelActualMode.Width = 120;
			
			columnChannelSimulationEnabled = new PrireLin.Frameworks.GUIBase.StandardControls.Grid.CodiaColumn("SimulationEnabled", TextCellAdapter.ColumnDataType);
			columnChannelSimulationEnabled.DataPath = new DataPath("SIMULATE.Enabled");
			columnChannelSimulationEnabled.DataPathValid = true;
			columnChannelSimulationEnabled.Width = 100;
			
			AddColumns(new Xceed.Grid.Column[]{columnChannelLabel, columnChannelDiagState, columnChannelOutValue,
				columnChannelActualMode, columnChannelSimulationEnabled});
			
			// make the status column visible
			this.StatusColumnVisible = true;
			
			// disable the sorting
			foreach (Xceed.Grid.Column col in this.InnerGridControl.Columns)
				col.CanBeSorted = false;
			
			#region BUILD ROWS
			// The row count is fixed at eight. Row iRow binds "AIFunctionBlock[" + iRow + "]", so
			// iRow = 3 gives AIFunctionBlock[3], and the last row is AIFunctionBlock[7].
			channelRows = new CodiaRow[8];
			
			// create the channel rows
			for (int iRow = 0; iRow < channelRows.Length; iRow++)
			{
				channelRows[iRow] = this.AddNewRow();
				channelRows[iRow].DataPath = new DataPath("AIFunctionBlock[" + iRow + "]");
				channelRows[iRow].DataPathValid = true;
				
				// assign adapters
				LocalizedStringAdapter labelStringAdapter;
				// This variable is reused for the actual mode cell below. A new EnumerationAdapter
				// is created each time, so the two cells never share an adapter.
				EnumerationAdapter enumAdapter_DiagState;
				DoubleAdapter floatAdapter;
				TextCellAdapter textCellAdapter;
				
				// channel name label cell
				labelStringAdapter = new LocalizedStringAdapter();
				// Every adapter created in this loop gets ReadOnlyPreset set to PresetTrue, so all
				// five cells in every row are read-only.
				labelStringAdapter.ReadOnlyPreset = PrireLin.Components.GUI.NativeControls.BooleanSetting.PresetTrue;
				channelRows[iRow][this.columnChannelLabel].CellAdapter = new TextCellAdapter(labelStringAdapter);
				// In each cell block, DataPathValid is set on the value adapter after its cell
				// adapter has been assigned to the cell.
				labelStringAdapter.DataPathValid = true;
				
				// channel diagnostic state cell
				enumAdapter_DiagState = new EnumerationAdapter();
				enumAdapter_DiagState.ReadOnlyPreset = PrireLin.Components.GUI.NativeControls.BooleanSetting.PresetTrue;
				// The diagnostic state is the only cell wrapped in an ImageCellAdapter, which
				// matches the column's ImageCellAdapter data type.
				channelRows[iRow][this.columnChannelDiagState].CellAdapter = new ImageCellAdapter(enumAdapter_DiagState);
				enumAdapter_DiagState.DataPathValid = true;
				
				// channel out value cell
				floatAdapter = new DoubleAdapter();
				floatAdapter.ReadOnlyPreset = PrireLin.Components.GUI.NativeControls.BooleanSetting.PresetTrue;
				textCellAdapter = new TextCellAdapter(floatAdapter);
				// Only the output value cell shows its unit; it is also the only cell backed by a
				// DoubleAdapter.
				textCellAdapter.AddUnitToValue = true;
				channelRows[iRow][this.columnChannelOutValue].CellAdapter = textCellAdapter;
				floatAdapter.DataPathValid = true;
				
				// channel actual mode cell
				enumAdapter_DiagState = new EnumerationAdapter();
				enumAdapter_DiagState.ReadOnlyPreset = PrireLin.Components.GUI.NativeControls.BooleanSetting.PresetTrue;
				channelRows[iRow][this.columnChannelActualMode].CellAdapter = new TextCellAdapter(enumAdapter_DiagState);
				enumAdapter_DiagState.DataPathValid = true;
				
				// channel simulation bool cell
				BooleanAdapter booleanAdapter;
				booleanAdapter = new BooleanAdapter();
				booleanAdapter.ReadOnlyPreset = PrireLin.Components.GUI.NativeControls.BooleanSetting.PresetTrue;
				channelRows[iRow][columnChannelSimulationEnabled].CellAdapter = new TextCellAdapter(booleanAdapter);
				booleanAdapter.DataPathValid = true;
				
				// EndEdit is called once per row, after all five cell adapters have been assigned.
				channelRows[iRow].EndEdit();
			}
			#endregion
			
			// set autosize settings
			this.InnerGridControl.AutoSizeColumnMode = PrireLin.Components.GUI.Xceed.Grid.ColumnAutoSizeMode.Always;
			// Only the label column is named as the auto-size column.
			this.InnerGridControl.AutoSizeColumn = columnChannelLabel;
			
			EndInit();
		}
		
		#region Initializing and Localization
		protected override void OnInitialize()
		{
			// The base initialization runs before the titles are read from this.ResourceManager.
			base.OnInitialize();
			
			BrinoLin.Infrastructure.Localization.IResourceManager localization = this.ResourceManager;
			
			// Each title call passes the same resource name and description text. The key,
			// identifier string and English caption vary per column.
			this.columnChannelLabel.Title = localization.GetString("RalveZo.Gui.Online.Strings", "ChannelOverviewTable.columnChannelLabel.Caption", "edea5e2f-5250-4510-907d-0abb6b896716", "Channel", "Title text for the column.");
			this.columnChannelDiagState.Title = localization.GetString("RalveZo.Gui.Online.Strings", "ChannelOverviewTable.columnChannelDiagState.Caption", "36127b74-7548-4553-bf39-e72391659283", "Diagnostic State", "Title text for the column.");
			this.columnChannelOutValue.Title = localization.GetString("RalveZo.Gui.Online.Strings", "ChannelOverviewTable.columnChannelOutValue.Caption", "58858792-6d06-4ddc-98c9-b46d7d0cb336", "Out", "Title text for the column.");
			this.columnChannelActualMode.Title = localization.GetString("RalveZo.Gui.Online.Strings", "ChannelOverviewTable.columnChannelActualMode.Caption", "e1ee86f4-7076-409f-afba-f8b73b885be9", "Actual Mode", "Title text for the column.");
			this.columnChannelSimulationEnabled.Title = localization.GetString("RalveZo.Gui.Online.Strings", "ChannelOverviewTable.columnChannelSimulationEnabled.Caption", "68bf1608-c8f6-44c6-8b68-65f942504258", "Simulation", "Title text for the column.");
		}
		#endregion
	}
}
