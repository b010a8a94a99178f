namespace PWUpdateManager
{
    partial class ctrlUpdateManager
    {
        /// <summary>
        /// A click in a cell of any line: the action buttons act on the focused line
        /// (gridData_ButtonClick), so the clicked line is focused first.
        /// </summary>
        private void gridDataView_RowCellClick(object sender, DevExpress.XtraGrid.Views.Grid.RowCellClickEventArgs e)
        {
            this.gridDataView.FocusedRowHandle = e.RowHandle;
        }
    }
}
