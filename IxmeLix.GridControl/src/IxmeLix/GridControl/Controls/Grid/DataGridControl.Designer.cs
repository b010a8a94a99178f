namespace IxmeLix.GridControl.Controls.Grid
{
	partial class DataGridControl
	{
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraGrid.GridControl gridData;
		private DevExpress.XtraGrid.Views.Grid.GridView gridDataView;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
			this.gridData = new DevExpress.XtraGrid.GridControl();
			this.gridDataView = new DevExpress.XtraGrid.Views.Grid.GridView();
			((System.ComponentModel.ISupportInitialize)(this.gridData)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridDataView)).BeginInit();
			this.SuspendLayout();
			// 
			// gridData
			// 
			this.gridData.Cursor = System.Windows.Forms.Cursors.Default;
			this.gridData.Dock = System.Windows.Forms.DockStyle.Fill;
			gridLevelNode1.RelationName = "Level1";
			this.gridData.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] { gridLevelNode1 });
			this.gridData.Location = new System.Drawing.Point(0, 0);
			this.gridData.MainView = this.gridDataView;
			this.gridData.Name = "gridData";
			this.gridData.Size = new System.Drawing.Size(313, 285);
			this.gridData.TabIndex = 17;
			this.gridData.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.gridDataView });
			// 
			// gridDataView
			// 
			this.gridDataView.Appearance.Empty.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(242)))));
			this.gridDataView.Appearance.Empty.Options.UseBackColor = true;
			this.gridDataView.Appearance.EvenRow.BackColor = System.Drawing.Color.Transparent;
			this.gridDataView.Appearance.EvenRow.Options.UseBackColor = true;
			this.gridDataView.Appearance.FooterPanel.BackColor = System.Drawing.SystemColors.Control;
			this.gridDataView.Appearance.FooterPanel.Options.UseBackColor = true;
			this.gridDataView.Appearance.HeaderPanel.Options.UseTextOptions = true;
			this.gridDataView.Appearance.HeaderPanel.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.gridDataView.Appearance.OddRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.gridDataView.Appearance.OddRow.Options.UseBackColor = true;
			this.gridDataView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.gridDataView.ColumnPanelRowHeight = 35;
			this.gridDataView.FixedLineWidth = 1;
			this.gridDataView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.CellFocus;
			this.gridDataView.GridControl = this.gridData;
			this.gridDataView.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Always;
			this.gridDataView.Name = "gridDataView";
			this.gridDataView.OptionsCustomization.AllowFilter = false;
			this.gridDataView.OptionsDetail.EnableMasterViewMode = false;
			this.gridDataView.OptionsFind.AlwaysVisible = true;
			this.gridDataView.OptionsMenu.EnableColumnMenu = false;
			this.gridDataView.OptionsNavigation.UseTabKey = false;
			this.gridDataView.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gridDataView.OptionsSelection.EnableAppearanceFocusedRow = false;
			this.gridDataView.OptionsSelection.EnableAppearanceHideSelection = false;
			this.gridDataView.OptionsView.ShowGroupPanel = false;
			this.gridDataView.OptionsView.ShowIndicator = false;
			this.gridDataView.RowHeight = 20;
			this.gridDataView.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.LiveVertScroll;
			// 
			// DataGridControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gridData);
			this.Name = "ctrlGridControl";
			this.Size = new System.Drawing.Size(313, 285);
			((System.ComponentModel.ISupportInitialize)(this.gridData)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridDataView)).EndInit();
			this.ResumeLayout(false);

		}

	}
}
