/*
 * Checks the grid control against the WinForms DataGridView it holds inside itself. NewGrid builds
 * a two-column grid, a text Name column and an editable check box Selected column, binds it to an
 * ObservableCollection of GridRow and shows it on a form. View digs out the inner DataGridView.
 * The tests then change the collection or the view and read the result back through the grid's own
 * members. Clicks and cell formatting have no public trigger, so OnCellContentClick and
 * OnCellFormatting are called on the view by reflection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IxmeLix.GridControl.Classes;
using IxmeLix.GridControl.Controls.Grid;
using Xunit;

namespace Addins.Tests
{
    /// <summary>
    /// Bound as the grid's rows; its property names match the column descriptions "Name" and
    /// "Selected" that NewGrid adds.
    /// </summary>
    public class GridRow
    {
        public string Name { get; set; }

        public bool Selected { get; set; }
    }

    /// <summary>
    /// The grid control (023) over the DevExpress stand-in: rows of the bound list, cell events.
    /// </summary>
    public class GridControlTests
    {
        private static DataGridControl NewGrid(ObservableCollection<GridRow> rows, Form form)
        {
            DataGridControl grid = new DataGridControl { Dock = DockStyle.Fill };
            grid.AddColumn(new DataGridControlColumnDescription("Name") { Caption = "Name" });
            grid.AddColumn(new DataGridControlColumnDescription("Selected") { CellType = enumGridCellType.Checkbox, ReadOnly = false });
            grid.DataSource = rows;
            form.Controls.Add(grid);
            // The form is shown so that its controls are created before the tests read rows from
            // the inner view.
            form.Show();
            return grid;
        }

        private static DataGridView View(DataGridControl grid)
        {
            // Expects exactly one DataGridView among the children of the control's first child
            // control; Single throws if there is none or more than one.
            return (DataGridView)grid.Controls[0].Controls.OfType<DataGridView>().Single();
        }

        [Fact]
        public void GridShowsTheBoundRowsAndRaisesItsCellEvents()
        {
            ObservableCollection<GridRow> rows = new ObservableCollection<GridRow> { new GridRow { Name = "b" }, new GridRow { Name = "a" } };
            using (Form form = new Form())
            {
                DataGridControl grid = NewGrid(rows, form);
                List<DataGridControlCellChangedEventArgs> changed = new List<DataGridControlCellChangedEventArgs>();
                List<object> styled = new List<object>();
                grid.Changed += (s, e) => changed.Add(e);
                grid.RowStyle += (s, e) => { styled.Add(e.Row); e.ForeColor = Color.Red; };

                // Added after binding: a count of 3 and the new row's text show that the grid
                // follows the collection's change notices, and the red colour shows that RowStyle
                // is raised for the new row.
                rows.Add(new GridRow { Name = "c" });
                DataGridView view = View(grid);
                Assert.Equal(3, grid.RowCount);
                Assert.Equal("c", view.Rows[2].Cells[0].FormattedValue);
                // Red is what the RowStyle handler above sets, so this checks that the handler's
                // colour reaches the cell's formatting.
                Assert.Equal(Color.Red, GetFormattedForeColor(view, 2));
                Assert.Contains(rows[2], styled);

                grid.SelectRow(rows[1]);
                Assert.Same(rows[1], grid.SelectedRow);
                // Column 1 is the Selected check box. The edit value is set as a click would set
                // it, and the content click raised below makes the grid commit it into rows[1] and
                // raise Changed once.
                view.CurrentCell = view.Rows[1].Cells[1];
                view.BeginEdit(false);
                ((DataGridViewCheckBoxCell)view.CurrentCell).EditingCellFormattedValue = true;
                // what a click on the check box raises
                typeof(DataGridView).GetMethod("OnCellContentClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(view, new object[] { new DataGridViewCellEventArgs(1, 1) });

                DataGridControlCellChangedEventArgs e1 = Assert.Single(changed);
                Assert.True(rows[1].Selected);
                Assert.Same(rows[1], e1.Row);
                Assert.Equal("Selected", e1.ColumnName);
                Assert.Equal(true, e1.NewValue);
            }
        }

        private static Color GetFormattedForeColor(DataGridView view, int row)
        {
            // The style is a copy of the default style, so the handler's change is read from args
            // while the view's default style stays as it was.
            DataGridViewCellStyle style = new DataGridViewCellStyle(view.DefaultCellStyle);
            DataGridViewCellFormattingEventArgs args = new DataGridViewCellFormattingEventArgs(0, row, view.Rows[row].Cells[0].Value, typeof(string), style);
            typeof(DataGridView).GetMethod("OnCellFormatting", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(view, new object[] { args });
            return args.CellStyle.ForeColor;
        }

        [Fact]
        public void SortedGridKeepsTheFocusedRowAndListsRowsInShownOrder()
        {
            ObservableCollection<GridRow> rows = new ObservableCollection<GridRow> { new GridRow { Name = "b" }, new GridRow { Name = "c" }, new GridRow { Name = "a" } };
            using (Form form = new Form())
            {
                DataGridControl grid = NewGrid(rows, form);
                // rows[1] is "c". After the ascending sort it is third in the shown order, yet
                // SelectedRowIndex is 1, its place in the bound collection.
                grid.SelectRow(rows[1]);
                grid.SetSort(0, true);
                Assert.Equal(new[] { "a", "b", "c" }, grid.GetSortedRowList<GridRow>().Select(r => r.Name));
                Assert.Same(rows[1], grid.SelectedRow);
                Assert.Equal(1, grid.SelectedRowIndex);

                grid.SetSort(0, false);
                // "d" is added while the grid is sorted descending and comes first in the sorted
                // list, so the sort also covers rows added later; the focus stays on "c".
                rows.Add(new GridRow { Name = "d" });
                Assert.Equal(new[] { "d", "c", "b", "a" }, grid.GetSortedRowList<GridRow>().Select(r => r.Name));
                Assert.Same(rows[1], grid.SelectedRow);

                // A column of -1 removes the sort: the list returns to the collection's order b,
                // c, a, with "d" last, where it was added.
                grid.SetSort(-1, true);
                Assert.Equal(new[] { "b", "c", "a", "d" }, grid.GetSortedRowList<GridRow>().Select(r => r.Name));
            }
        }
    }
}
