namespace PnpbDtm.Gui.Online
{
	partial class LldpTable
	{
		private System.ComponentModel.IContainer components;
		private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelLiveListBorder;
		private PrireLin.Components.GUI.Xceed.Grid.ExtendedGridControl gridLldp;
		private PrireLin.Components.GUI.Xceed.Grid.ExtendedDataRow dataRowTemplate1;
		private Xceed.Grid.GroupByRow groupByRow1;
		private Xceed.Grid.ColumnManagerRow columnManagerRow1;
		private Xceed.Grid.Column columnPort;
		private Xceed.Grid.Column columnAddress;
		private Xceed.Grid.Column columnDetails;
		private PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell celldataRowTemplate1column1;
		private PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell celldataRowTemplate1column2;
		private PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell celldataRowTemplate1column3;
		private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column1;
		private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column2;
		private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column3;
		private Xceed.Grid.Group groupPort;
		private Xceed.Grid.GroupManagerRow groupManagerRowPort;
		private Xceed.Grid.TextRow rowNoNeighbors;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.panelLiveListBorder = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
			this.gridLldp = new PrireLin.Components.GUI.Xceed.Grid.ExtendedGridControl();
			this.columnPort = new Xceed.Grid.Column();
			this.columnAddress = new Xceed.Grid.Column();
			this.columnDetails = new Xceed.Grid.Column();
			this.dataRowTemplate1 = new PrireLin.Components.GUI.Xceed.Grid.ExtendedDataRow();
			this.celldataRowTemplate1column1 = new PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell();
			this.celldataRowTemplate1column2 = new PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell();
			this.celldataRowTemplate1column3 = new PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell();
			this.groupByRow1 = new Xceed.Grid.GroupByRow();
			this.columnManagerRow1 = new Xceed.Grid.ColumnManagerRow();
			this.cellcolumnManagerRow1column1 = new Xceed.Grid.ColumnManagerCell();
			this.cellcolumnManagerRow1column2 = new Xceed.Grid.ColumnManagerCell();
			this.cellcolumnManagerRow1column3 = new Xceed.Grid.ColumnManagerCell();
			this.rowNoNeighbors = new Xceed.Grid.TextRow();
			this.groupPort = new Xceed.Grid.Group();
			this.groupManagerRowPort = new Xceed.Grid.GroupManagerRow();
			this.panelLiveListBorder.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridLldp)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataRowTemplate1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.columnManagerRow1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// panelLiveListBorder
			// 
			this.panelLiveListBorder.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelLiveListBorder.Controls.Add(this.gridLldp);
			this.panelLiveListBorder.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelLiveListBorder.Location = new System.Drawing.Point(182, 0);
			this.panelLiveListBorder.Name = "panelLiveListBorder";
			this.panelLiveListBorder.Size = new System.Drawing.Size(370, 212);
			this.panelLiveListBorder.TabIndex = 0;
			// 
			// gridLldp
			// 
			this.tooltipProxy.SetAdvancedTooltipClientDetected(this.gridLldp, true);
			this.gridLldp.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.gridLldp.Columns.Add(this.columnPort);
			this.gridLldp.Columns.Add(this.columnAddress);
			this.gridLldp.Columns.Add(this.columnDetails);
			this.gridLldp.DataRowTemplate = this.dataRowTemplate1;
			this.gridLldp.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridLldp.FixedColumnSplitter.Visible = false;
			this.gridLldp.FixedHeaderRows.Add(this.groupByRow1);
			this.gridLldp.FixedHeaderRows.Add(this.columnManagerRow1);
			this.gridLldp.FooterRows.Add(this.rowNoNeighbors);
			this.gridLldp.GroupTemplates.Add(this.groupPort);
			this.gridLldp.Location = new System.Drawing.Point(0, 0);
			this.gridLldp.Name = "gridLldp";
			this.gridLldp.ReadOnly = true;
			this.gridLldp.RowSelectorPane.Visible = false;
			this.gridLldp.SelectionMode = System.Windows.Forms.SelectionMode.One;
			this.gridLldp.Size = new System.Drawing.Size(368, 210);
			this.gridLldp.SortedColumns.AddRange(new Xceed.Grid.Column[] {
				this.columnPort,
				this.columnAddress});
			this.gridLldp.TabIndex = 0;
			// 
			// columnPort
			// 
			this.columnPort.SortDirection = Xceed.Grid.SortDirection.Ascending;
			this.columnPort.Title = " ";
			this.columnPort.Visible = false;
			this.columnPort.VisibleIndex = 0;
			this.columnPort.Initialize("Port", typeof(byte));
			// 
			// columnAddress
			// 
			this.columnAddress.SortDirection = Xceed.Grid.SortDirection.Ascending;
			this.columnAddress.Title = " ";
			this.columnAddress.VisibleIndex = 1;
			this.columnAddress.Width = 120;
			this.columnAddress.Initialize("Address", typeof(string));
			// 
			// columnDetails
			// 
			this.columnDetails.SortDirection = Xceed.Grid.SortDirection.None;
			this.columnDetails.Title = " ";
			this.columnDetails.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.columnDetails.VisibleIndex = 2;
			this.columnDetails.Width = 200;
			this.columnDetails.WordWrap = false;
			this.columnDetails.Initialize("Details", typeof(string));
			// 
			// dataRowTemplate1
			// 
			this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column1);
			this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column2);
			this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column3);
			this.celldataRowTemplate1column1.Initialize("Port");
			this.celldataRowTemplate1column2.Initialize("Address");
			this.celldataRowTemplate1column3.Initialize("Details");
			// 
			// groupByRow1
			// 
			this.groupByRow1.Visible = false;
			// 
			// columnManagerRow1
			// 
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column1);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column2);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column3);
			this.cellcolumnManagerRow1column1.Initialize("Port");
			this.cellcolumnManagerRow1column2.Initialize("Address");
			this.cellcolumnManagerRow1column3.Initialize("Details");
			// 
			// rowNoNeighbors
			// 
			this.rowNoNeighbors.Visible = false;
			// 
			// groupPort
			// 
			this.groupPort.GroupBy = "Port";
			this.groupPort.HeaderRows.Add(this.groupManagerRowPort);
			// 
			// groupManagerRowPort
			// 
			this.groupManagerRowPort.TitleFormat = "Local Port %GroupTitle% (%DataRowCount% device(s))";
			// 
			// LldpTable
			// 
			this.Controls.Add(this.panelLiveListBorder);
			this.Name = "LldpTable";
			this.Size = new System.Drawing.Size(552, 212);
			this.panelLiveListBorder.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridLldp)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataRowTemplate1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.columnManagerRow1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
