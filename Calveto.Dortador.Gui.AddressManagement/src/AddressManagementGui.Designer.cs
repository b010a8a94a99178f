namespace Calveto.Dortador.Gui.AddressManagement
{
    public partial class AddressManagementGui
    {
        private System.ComponentModel.IContainer components = null;
        protected PrireLin.Frameworks.GUIBase.StandardControls.ActionArea actionArea;
		private PrireLin.Components.GUI.Xceed.Grid.ExtendedGridControl gridDeviceList;
		private Xceed.Grid.Column columnDeviceIdent;
		private Xceed.Grid.Column columnDeviceAddress;
		private PrireLin.Components.GUI.Xceed.Grid.ExtendedDataRow dataRowTemplateDeviceList;
		private PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell celldataRowTemplate1column1;
		private PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell celldataRowTemplate1column2;
		private Xceed.Grid.GroupByRow groupByRow1;
		private Xceed.Grid.ColumnManagerRow columnManagerRow1;
		private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column1;
		private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column2;
		private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelDtmList;
		private PrireLin.Components.GUI.NativeControls.GroupingSection sectionMain;
		private Xceed.Grid.Column columnDeviceChannel;
		private PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell celldataRowTemplateDtmListcolumn1;
		private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column11;
		private Calveto.Dortador.Gui.Common.IdentificationAreaOnline identificationArea;
		private Xceed.Grid.Column columnDeviceTag;
		private Xceed.Grid.Column columnOrderId;
		private PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell celldataRowTemplateDeviceListcolumn1;
		private PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell celldataRowTemplateDeviceListcolumn2;
		private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column12;
		private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column21;
		private Xceed.Grid.Column columnStatus;
		private PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell celldataRowTemplateDeviceListcolumn11;
		private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column13;
		private Xceed.Grid.TextRow textRowProgress;
        private System.Windows.Forms.ToolStrip toolstripToolbar;
        private System.Windows.Forms.ToolStripButton toolbuttonUpdateDeviceList;
        private PrireLin.Components.GUI.NativeControls.GroupingSection sectionLog;
        private PrireLin.Components.GUI.NativeControls.AdvancedTextBox textboxLog;
        private System.Windows.Forms.Splitter splitter1;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.actionArea = new PrireLin.Frameworks.GUIBase.StandardControls.ActionArea();
			this.gridDeviceList = new PrireLin.Components.GUI.Xceed.Grid.ExtendedGridControl();
			this.columnDeviceIdent = new Xceed.Grid.Column();
			this.columnDeviceAddress = new Xceed.Grid.Column();
			this.columnDeviceChannel = new Xceed.Grid.Column();
			this.columnDeviceTag = new Xceed.Grid.Column();
			this.columnOrderId = new Xceed.Grid.Column();
			this.columnStatus = new Xceed.Grid.Column();
			this.dataRowTemplateDeviceList = new PrireLin.Components.GUI.Xceed.Grid.ExtendedDataRow();
			this.celldataRowTemplate1column1 = new PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell();
			this.celldataRowTemplate1column2 = new PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell();
			this.celldataRowTemplateDtmListcolumn1 = new PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell();
			this.celldataRowTemplateDeviceListcolumn1 = new PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell();
			this.celldataRowTemplateDeviceListcolumn2 = new PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell();
			this.celldataRowTemplateDeviceListcolumn11 = new PrireLin.Components.GUI.Xceed.Grid.ExtendedDataCell();
			this.groupByRow1 = new Xceed.Grid.GroupByRow();
			this.columnManagerRow1 = new Xceed.Grid.ColumnManagerRow();
			this.cellcolumnManagerRow1column1 = new Xceed.Grid.ColumnManagerCell();
			this.cellcolumnManagerRow1column2 = new Xceed.Grid.ColumnManagerCell();
			this.cellcolumnManagerRow1column11 = new Xceed.Grid.ColumnManagerCell();
			this.cellcolumnManagerRow1column12 = new Xceed.Grid.ColumnManagerCell();
			this.cellcolumnManagerRow1column21 = new Xceed.Grid.ColumnManagerCell();
			this.cellcolumnManagerRow1column13 = new Xceed.Grid.ColumnManagerCell();
			this.textRowProgress = new Xceed.Grid.TextRow();
			this.panelDtmList = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
			this.sectionMain = new PrireLin.Components.GUI.NativeControls.GroupingSection();
			this.identificationArea = new Calveto.Dortador.Gui.Common.IdentificationAreaOnline();
            this.toolstripToolbar = new System.Windows.Forms.ToolStrip();
            this.toolbuttonUpdateDeviceList = new System.Windows.Forms.ToolStripButton();
            this.sectionLog = new PrireLin.Components.GUI.NativeControls.GroupingSection();
            this.textboxLog = new PrireLin.Components.GUI.NativeControls.AdvancedTextBox();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panelIdentificationArea.SuspendLayout();
            this.panelUserToolbar.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelActionArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridDeviceList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataRowTemplateDeviceList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnManagerRow1)).BeginInit();
            this.panelDtmList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sectionMain)).BeginInit();
            this.sectionMain.SuspendLayout();
            this.toolstripToolbar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sectionLog)).BeginInit();
            this.sectionLog.SuspendLayout();
			this.SuspendLayout();
			// 
			// guiManager
			// 
			this.guiManager.ApplicationType_ = PrireLin.Frameworks.GUIBase.ApplicationType.OnlineApplication;
			// 
			// interactionManager
			// 
			this.interactionManager.DefaultControl = this.actionArea;
			// 
			// codiaTooltip
			// 
			this.codiaTooltip.InitialDelay = 2000;
			// 
			// messageArea
			// 
			this.messageArea.Size = new System.Drawing.Size(1048, 9);
			// 
			// panelIdentificationArea
			// 
			this.panelIdentificationArea.AutoSize = true;
			this.panelIdentificationArea.Controls.Add(this.identificationArea);
			this.panelIdentificationArea.Size = new System.Drawing.Size(1048, 64);
			// 
			// panelUserToolbar
			// 
            this.panelUserToolbar.Controls.Add(this.toolstripToolbar);
			this.panelUserToolbar.Size = new System.Drawing.Size(959, 25);
			// 
			// panelContent
			// 
            this.panelContent.Controls.Add(this.sectionMain);
            this.panelContent.Controls.Add(this.splitter1);
            this.panelContent.Controls.Add(this.sectionLog);
            this.panelContent.Location = new System.Drawing.Point(0, 99);
			this.panelContent.Padding = new System.Windows.Forms.Padding(3);
            this.panelContent.Size = new System.Drawing.Size(1048, 513);
			// 
			// panelActionArea
			// 
			this.panelActionArea.AutoSize = true;
			this.panelActionArea.Controls.Add(this.actionArea);
			this.panelActionArea.Location = new System.Drawing.Point(0, 612);
			this.panelActionArea.Size = new System.Drawing.Size(1048, 45);
			// 
			// actionArea
			// 
			this.actionArea.ButtonSet = PrireLin.Frameworks.GUIBase.StandardControls.ButtonSet.ApplyRevertClose;
			this.actionArea.ButtonSize = new System.Drawing.Size(100, 23);
			this.actionArea.CancelButton = PrireLin.Frameworks.GUIBase.SessionAction.Close;
			this.actionArea.DefaultButton = PrireLin.Frameworks.GUIBase.SessionAction.Apply;
			this.actionArea.Dock = System.Windows.Forms.DockStyle.Top;
			this.actionArea.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.actionArea, true);
			this.actionArea.Name = "actionArea";
			this.actionArea.Size = new System.Drawing.Size(1048, 45);
			this.actionArea.TabIndex = 0;
			// 
			// gridDeviceList
			// 
			this.codiaTooltip.SetAdvancedTooltipClientDetected(this.gridDeviceList, true);
			this.gridDeviceList.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.gridDeviceList.Columns.Add(this.columnDeviceIdent);
			this.gridDeviceList.Columns.Add(this.columnDeviceAddress);
			this.gridDeviceList.Columns.Add(this.columnDeviceChannel);
			this.gridDeviceList.Columns.Add(this.columnDeviceTag);
			this.gridDeviceList.Columns.Add(this.columnOrderId);
			this.gridDeviceList.Columns.Add(this.columnStatus);
			this.gridDeviceList.DataRowTemplate = this.dataRowTemplateDeviceList;
			this.gridDeviceList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridDeviceList.ErrorBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
			this.gridDeviceList.ErrorBlinkRate = 500;
			this.gridDeviceList.ErrorForeColor = System.Drawing.SystemColors.WindowText;
			this.gridDeviceList.FixedColumnSplitter.Visible = false;
			this.gridDeviceList.FixedHeaderRows.Add(this.groupByRow1);
			this.gridDeviceList.FixedHeaderRows.Add(this.columnManagerRow1);
			this.gridDeviceList.FooterRows.Add(this.textRowProgress);
			this.gridDeviceList.Location = new System.Drawing.Point(0, 0);
			this.gridDeviceList.Name = "gridDeviceList";
			this.gridDeviceList.RowSelectorPane.Visible = false;
			this.gridDeviceList.SelectionMode = System.Windows.Forms.SelectionMode.One;
			this.gridDeviceList.SingleClickEdit = true;
			this.gridDeviceList.Size = new System.Drawing.Size(1024, 326);
			this.gridDeviceList.SortedColumns.AddRange(new Xceed.Grid.Column[] {
			this.columnDeviceChannel});
			this.gridDeviceList.TabIndex = 0;
			// 
			// columnDeviceIdent
			// 
			this.columnDeviceIdent.FormatSpecifier = "X4";
			this.columnDeviceIdent.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Center;
			this.columnDeviceIdent.ReadOnly = true;
			this.columnDeviceIdent.Title = "";
			this.columnDeviceIdent.VisibleIndex = 5;
			this.columnDeviceIdent.Width = 160;
			this.columnDeviceIdent.Initialize("Ident", typeof(ushort));
			// 
			// columnDeviceAddress
			// 
			this.columnDeviceAddress.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Center;
			this.columnDeviceAddress.Title = "";
			this.columnDeviceAddress.VisibleIndex = 2;
			this.columnDeviceAddress.Width = 120;
			this.columnDeviceAddress.Initialize("Address", typeof(ushort));
			// 
			// columnDeviceChannel
			// 
			this.columnDeviceChannel.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Center;
			this.columnDeviceChannel.ReadOnly = true;
			this.columnDeviceChannel.SortDirection = Xceed.Grid.SortDirection.Ascending;
			this.columnDeviceChannel.Title = "";
			this.columnDeviceChannel.VisibleIndex = 1;
			this.columnDeviceChannel.Width = 120;
			this.columnDeviceChannel.Initialize("Channel", typeof(uint));
			// 
			// columnDeviceTag
			// 
			this.columnDeviceTag.ReadOnly = true;
			this.columnDeviceTag.Title = "";
			this.columnDeviceTag.VisibleIndex = 3;
			this.columnDeviceTag.Width = 240;
			this.columnDeviceTag.Initialize("Tag", typeof(string));
			// 
			// columnOrderId
			// 
			this.columnOrderId.ReadOnly = true;
			this.columnOrderId.Title = "";
			this.columnOrderId.VisibleIndex = 4;
			this.columnOrderId.Width = 240;
			this.columnOrderId.Initialize("OrderId", typeof(string));
			// 
			// columnStatus
			// 
			this.columnStatus.ReadOnly = true;
			this.columnStatus.Title = "";
			this.columnStatus.VisibleIndex = 0;
			this.columnStatus.Width = 32;
			this.columnStatus.Initialize("Status", typeof(System.Drawing.Image));
			// 
			// dataRowTemplateDeviceList
			// 
			this.dataRowTemplateDeviceList.Cells.Add(this.celldataRowTemplate1column1);
			this.dataRowTemplateDeviceList.Cells.Add(this.celldataRowTemplate1column2);
			this.dataRowTemplateDeviceList.Cells.Add(this.celldataRowTemplateDtmListcolumn1);
			this.dataRowTemplateDeviceList.Cells.Add(this.celldataRowTemplateDeviceListcolumn1);
			this.dataRowTemplateDeviceList.Cells.Add(this.celldataRowTemplateDeviceListcolumn2);
			this.dataRowTemplateDeviceList.Cells.Add(this.celldataRowTemplateDeviceListcolumn11);
			this.dataRowTemplateDeviceList.VerticalAlignment = Xceed.Grid.VerticalAlignment.Center;
			// 
			// celldataRowTemplate1column1
			// 
			this.celldataRowTemplate1column1.Initialize("Ident");
			// 
			// celldataRowTemplate1column2
			// 
			this.celldataRowTemplate1column2.Initialize("Address");
			// 
			// celldataRowTemplateDtmListcolumn1
			// 
			this.celldataRowTemplateDtmListcolumn1.Initialize("Channel");
			// 
			// celldataRowTemplateDeviceListcolumn1
			// 
			this.celldataRowTemplateDeviceListcolumn1.Initialize("Tag");
			// 
			// celldataRowTemplateDeviceListcolumn2
			// 
			this.celldataRowTemplateDeviceListcolumn2.Initialize("OrderId");
			// 
			// celldataRowTemplateDeviceListcolumn11
			// 
			this.celldataRowTemplateDeviceListcolumn11.Initialize("Status");
			// 
			// groupByRow1
			// 
			this.groupByRow1.Visible = false;
			// 
			// columnManagerRow1
			// 
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column1);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column2);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column11);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column12);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column21);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column13);
			// 
			// cellcolumnManagerRow1column1
			// 
			this.cellcolumnManagerRow1column1.Initialize("Ident");
			// 
			// cellcolumnManagerRow1column2
			// 
			this.cellcolumnManagerRow1column2.Initialize("Address");
			// 
			// cellcolumnManagerRow1column11
			// 
			this.cellcolumnManagerRow1column11.Initialize("Channel");
			// 
			// cellcolumnManagerRow1column12
			// 
			this.cellcolumnManagerRow1column12.Initialize("Tag");
			// 
			// cellcolumnManagerRow1column21
			// 
			this.cellcolumnManagerRow1column21.Initialize("OrderId");
			// 
			// cellcolumnManagerRow1column13
			// 
			this.cellcolumnManagerRow1column13.Initialize("Status");
			// 
			// textRowProgress
			// 
			this.textRowProgress.Visible = false;
			// 
			// panelDtmList
			// 
			this.panelDtmList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelDtmList.Controls.Add(this.gridDeviceList);
			this.panelDtmList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelDtmList.Location = new System.Drawing.Point(8, 12);
			this.panelDtmList.Name = "panelDtmList";
			this.panelDtmList.Size = new System.Drawing.Size(1026, 328);
			this.panelDtmList.TabIndex = 0;
			// 
			// sectionMain
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionMain, true);
			this.sectionMain.Controls.Add(this.panelDtmList);
			this.sectionMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sectionMain.HeaderType = PrireLin.Components.GUI.NativeControls.GroupingSectionHeaderType.Standard;
			this.sectionMain.Location = new System.Drawing.Point(3, 3);
			this.sectionMain.Name = "sectionMain";
			this.sectionMain.PaddingInner = new System.Windows.Forms.Padding(8);
			this.sectionMain.Size = new System.Drawing.Size(1042, 348);
			this.sectionMain.TabIndex = 0;
			// 
			// identificationArea
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.identificationArea, true);
			this.identificationArea.AutoSize = true;
			this.identificationArea.Dock = System.Windows.Forms.DockStyle.Top;
			this.identificationArea.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.identificationArea, true);
			this.identificationArea.Name = "identificationArea";
			this.identificationArea.Size = new System.Drawing.Size(1048, 64);
			this.identificationArea.TabIndex = 0;
            // 
            // toolstripToolbar
            // 
            this.toolstripToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolbuttonUpdateDeviceList});
            this.toolstripToolbar.Location = new System.Drawing.Point(0, 0);
            this.toolstripToolbar.Name = "toolstripToolbar";
            this.toolstripToolbar.Size = new System.Drawing.Size(959, 25);
            this.toolstripToolbar.TabIndex = 0;
            // 
            // toolbuttonUpdateDeviceList
            // 
            this.toolbuttonUpdateDeviceList.Name = "toolbuttonUpdateDeviceList";
            this.toolbuttonUpdateDeviceList.Size = new System.Drawing.Size(23, 22);
            this.toolbuttonUpdateDeviceList.Click += new System.EventHandler(this.toolbuttonUpdateDeviceList_Click);
            // 
            // sectionLog
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionLog, true);
            this.sectionLog.CollapseType = PrireLin.Components.GUI.NativeControls.GroupingSectionCollapseType.CollapseToBottom;
            this.sectionLog.Controls.Add(this.textboxLog);
            this.sectionLog.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.sectionLog.HeaderType = PrireLin.Components.GUI.NativeControls.GroupingSectionHeaderType.Standard;
            this.sectionLog.Location = new System.Drawing.Point(3, 360);
            this.sectionLog.Name = "sectionLog";
            this.sectionLog.PaddingInner = new System.Windows.Forms.Padding(8, 8, 8, 0);
            this.sectionLog.Size = new System.Drawing.Size(1042, 150);
            this.sectionLog.TabIndex = 1;
            // 
            // textboxLog
            // 
            this.textboxLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textboxLog.Location = new System.Drawing.Point(8, 26);
            this.textboxLog.Multiline = true;
            this.textboxLog.Name = "textboxLog";
            this.textboxLog.ReadOnly = true;
            this.textboxLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textboxLog.Size = new System.Drawing.Size(1026, 124);
            this.textboxLog.TabIndex = 3;
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(6, 354);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(1036, 3);
            this.splitter1.TabIndex = 2;
            this.splitter1.TabStop = false;
			// 
			// AddressManagementGui
			// 
			this.Name = "AddressManagementGui";
			this.Size = new System.Drawing.Size(1048, 680);
			this.panelIdentificationArea.ResumeLayout(false);
			this.panelIdentificationArea.PerformLayout();
            this.panelUserToolbar.ResumeLayout(false);
            this.panelUserToolbar.PerformLayout();
			this.panelContent.ResumeLayout(false);
			this.panelActionArea.ResumeLayout(false);
			this.panelActionArea.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridDeviceList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataRowTemplateDeviceList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.columnManagerRow1)).EndInit();
			this.panelDtmList.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.sectionMain)).EndInit();
			this.sectionMain.ResumeLayout(false);
            this.toolstripToolbar.ResumeLayout(false);
            this.toolstripToolbar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sectionLog)).EndInit();
            this.sectionLog.ResumeLayout(false);
            this.sectionLog.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
