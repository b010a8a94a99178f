/*
 * Checks the extended grid: rows added to DataRows appear in a hosted DataGridView, AutoHeight
 * sizes the control to its rows, and the tagged-rows enumerator gives back each row's Tag in row
 * order. Rows are filled between BeginInit and EndInit, and the form is shown and
 * Application.DoEvents run so the view and the height are laid out before the checks. Tags are
 * compared with the source array by reference.
 */
using System.Linq;
using System.Windows.Forms;
using PrireLin.Components.GUI.Xceed.Grid;
using Xceed.Grid;
using Xunit;

namespace ShellControls.Tests
{
    public class GridTests
    {
        /// <summary>
        /// Has no Equals override, so comparisons of tags against the source are by reference.
        /// </summary>
        private class Station
        {
            public Station(string name, int address)
            {
                Name = name;
                Address = address;
            }

            public string Name { get; }
            public int Address { get; }
        }

        [Fact]
        public void RowsFromASourceAreShownAndTheGridFitsItsHeightToThem()
        {
            Station[] source = { new Station("Pump", 3), new Station("Valve", 7), new Station("Sensor", 12) };
            using (Form form = new Form { Size = new System.Drawing.Size(600, 500) })
            {
                ExtendedGridControl grid = new ExtendedGridControl { Width = 400 };
                form.Controls.Add(grid);
                grid.BeginInit();
                ExtendedColumn name = new ExtendedColumn("Name", typeof(string));
                ExtendedColumn address = new ExtendedColumn("Address", typeof(int));
                grid.Columns.Add(name);
                grid.Columns.Add(address);
                grid.FixedHeaderRows.Add(new ColumnManagerRow());
                foreach (Station station in source)
                {
                    // Each row is filled through the column's index, tagged with its Station, then
                    // committed with EndEdit.
                    DataRow row = grid.DataRows.AddNew();
                    row.Cells[name.Index].Value = station.Name;
                    row.Cells[address.Index].Value = station.Address;
                    row.Tag = station;
                    row.EndEdit();
                }
                grid.AutoHeight = true;
                grid.EndInit();
                form.Show();
                Application.DoEvents();

                // Single fails unless the grid hosts exactly one DataGridView.
                DataGridView view = grid.Controls.OfType<DataGridView>().Single();
                Assert.Equal(new[] { "Pump", "Valve", "Sensor" }, view.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToArray());
                // The int values reach the view's cells as strings, hence "3", "7" and "12".
                Assert.Equal(new[] { "3", "7", "12" }, view.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value).ToArray());
                Assert.Equal(source, grid.GetTaggedRowsEnumerator<Station>().ToArray());

                // Header row + three data rows + the 3D border
                int rowHeight = grid.DataRows[0].Height;
                // E.g. a 20-pixel header and 18-pixel rows give 20 + 3 * 18 + 4 = 78.
                Assert.Equal(grid.FixedHeaderRows[0].Height + 3 * rowHeight + 4, grid.Height);

                // A removed row takes its height with it
                grid.DataRows[1].Remove();
                Application.DoEvents();
                // Two rows remain, so the height drops by exactly one row height.
                Assert.Equal(grid.FixedHeaderRows[0].Height + 2 * rowHeight + 4, grid.Height);
                // The enumerator skips the removed Valve row.
                Assert.Equal(new[] { source[0], source[2] }, grid.GetTaggedRowsEnumerator<Station>().ToArray());
            }
        }

        [Fact]
        public void TaggedRowsAreWalkedAgainAfterReset()
        {
            Station[] source = { new Station("Pump", 3), new Station("Valve", 7) };
            using (ExtendedGridControl grid = new ExtendedGridControl())
            {
                grid.Columns.Add(new ExtendedColumn("Name", typeof(string)));
                foreach (Station station in source)
                {
                    DataRow row = grid.DataRows.AddNew();
                    row.Tag = station;
                    row.EndEdit();
                }

                // One cursor: a foreach walks it to the end, Reset takes it back to the start.
                TaggedRowsEnumerator<Station> tags = grid.GetTaggedRowsEnumerator<Station>();
                Assert.Equal(source, tags.ToArray());
                tags.Reset();
                // The second walk returns the rows only because Reset rewound the cursor.
                Assert.Equal(source, tags.ToArray());
            }
        }
    }
}
