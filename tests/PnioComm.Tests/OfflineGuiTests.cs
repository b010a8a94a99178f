/*
 * Hosts the offline screen in a GuiHost with a session filled with two configured DTMs, and checks
 * the DTM list grid. The tests cover its display, edits of name of station and IP address, refusal
 * of invalid values, conflict marking of duplicate names and the write back to the session on
 * Apply. Edits set cell values directly and then pump messages, so the change reaches the list
 * adapter before anything is read. Private fields of the screen are reached by name through
 * host.Field.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using BrinoLin.BasicDataTypes;
using GUIBase.Tests;
using PnioComm.DeviceModel.Structure;
using PnioComm.Gui.Offline;
using PnioComm.Shared;
using PrireLin.Frameworks.DataObjects.Framework;
using Xunit;

namespace PnioComm.Tests
{
    public class OfflineGuiTests
    {
        private static void Fill(SystemOfflineSession session)
        {
            // The first DTM has an address; the second has IPAddress.Any, which the grid shows as
            // { auto }.
            List<ConfiguredDtm> dtms = new List<ConfiguredDtm>
            {
                new ConfiguredDtm("tag-1", IPAddress.Parse("127.0.0.21"), IPAddress.Parse("255.0.0.0"), null, null, "device-a", "device-a", "Device A"),
                new ConfiguredDtm("tag-2", IPAddress.Any, null, null, null, "device-b", "device-b", "Device B")
            };
            // as the topology container publishes the list it read from the child DTMs
            session.TopologyManagement.ConfiguredDtms.SetVariantValueAndFlags(new GenericListValue<ConfiguredDtm>(dtms), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized | EDataObjectFlags.SessionModified);
        }

        private static DataGridView Grid(GuiHost<OfflineGui> host)
        {
            // gridDtmList is a container control, and the DataGridView is searched for among all
            // its descendants.
            Control grid = (Control)host.Field("gridDtmList");
            return (DataGridView)AllControls(grid).First(c => c is DataGridView);
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            // Yields depth-first, each child before its own children.
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child))
                    yield return grandChild;
            }
        }

        private static string Cell(DataGridView grid, int row, string caption)
        {
            DataGridViewColumn column = grid.Columns.Cast<DataGridViewColumn>().First(c => c.HeaderText == caption);
            // FormattedValue is the displayed text, and First throws when no column has the
            // caption.
            return grid.Rows[row].Cells[column.Index].FormattedValue as string;
        }

        [Fact]
        public void OfflineScreenListsTheConfiguredDtms()
        {
            using (GuiHost<OfflineGui> host = GuiHost<OfflineGui>.New(new SystemOfflineDeviceModel(), new SystemOfflineSession(), Fill))
            {
                DataGridView grid = Grid(host);
                Assert.Equal(2, grid.RowCount);
                // The Tag column shows Device A, the last constructor argument, not tag-1.
                Assert.Equal("Device A", Cell(grid, 0, "Tag"));
                Assert.Equal("127.0.0.21", Cell(grid, 0, "IP address"));
                // no address: found by the name of station on connect
                Assert.Equal("{ auto }", Cell(grid, 1, "IP address"));
                Assert.Equal("device-b", Cell(grid, 1, "Name of station"));
            }
        }

        private static void Edit(DataGridView grid, int row, string caption, string text)
        {
            DataGridViewColumn column = grid.Columns.Cast<DataGridViewColumn>().First(c => c.HeaderText == caption);
            // Sets the value without opening an editing control.
            grid.Rows[row].Cells[column.Index].Value = text;
            GuiHost<OfflineGui>.Pump();
        }

        /// <summary>
        /// A new name of station typed into the list reaches the session on Apply, with the entry marked
        /// changed (the topology container then updates that child DTM).
        /// </summary>
        [Fact]
        public void EditedNameOfStationIsWrittenToTheSessionOnApply()
        {
            using (GuiHost<OfflineGui> host = GuiHost<OfflineGui>.New(new SystemOfflineDeviceModel(), new SystemOfflineSession(), Fill))
            {
                Edit(Grid(host), 0, "Name of station", "device-c");
                ((PrireLin.Frameworks.GUIBase.GuiManager)host.Field("guiManager")).PerformSessionAction(PrireLin.Frameworks.GUIBase.SessionAction.Apply);
                GuiHost<OfflineGui>.Pump();

                ConfiguredDtm[] written = ((SystemOfflineSession)host.Session).TopologyManagement.ConfiguredDtms.Value;
                Assert.Equal(2, written.Length);
                Assert.Equal("device-c", written[0].NameOfStationUser);
                Assert.Equal(ConfiguredDtm.DtmState.DtmChanged, written[0].State);
                // Only the edited entry is marked changed.
                Assert.Equal(ConfiguredDtm.DtmState.None, written[1].State);
            }
        }

        private static bool IsConflicted(GuiHost<OfflineGui> host, int row)
        {
            // The grid's data source is an IList of row objects, and IsConflicted is read by
            // reflection from each row's runtime type.
            object data = ((System.Collections.IList)((IxmeLix.GridControl.Controls.Grid.DataGridControl)host.Field("gridDtmList")).DataSource)[row];
            return (bool)data.GetType().GetProperty("IsConflicted").GetValue(data, null);
        }

        /// <summary>
        /// Two entries with one name of station conflict: both are marked and the list is invalid, until
        /// the name is unique again.
        /// </summary>
        [Fact]
        public void EntriesWithOneNameOfStationConflict()
        {
            using (GuiHost<OfflineGui> host = GuiHost<OfflineGui>.New(new SystemOfflineDeviceModel(), new SystemOfflineSession(), Fill))
            {
                DtmListAdapter adapter = (DtmListAdapter)host.Field("dtmListAdapter");
                // Row 1 now has device-a, the name of row 0.
                Edit(Grid(host), 1, "Name of station", "device-a");
                Assert.True(IsConflicted(host, 0));
                Assert.True(IsConflicted(host, 1));
                Assert.False(adapter.IsValid);

                // A unique name clears the marks on both rows and makes the list valid again.
                Edit(Grid(host), 1, "Name of station", "device-d");
                Assert.False(IsConflicted(host, 0));
                Assert.False(IsConflicted(host, 1));
                Assert.True(adapter.IsValid);
            }
        }

        /// <summary>A name of station that is no valid PROFINET name is refused: the entry keeps its name.</summary>
        [Fact]
        public void InvalidNameOfStationIsRefused()
        {
            using (GuiHost<OfflineGui> host = GuiHost<OfflineGui>.New(new SystemOfflineDeviceModel(), new SystemOfflineSession(), Fill))
            {
                Edit(Grid(host), 0, "Name of station", "-no name-");
                // -no name- is refused, so the cell still shows device-a and the list stays valid.
                Assert.Equal("device-a", Cell(Grid(host), 0, "Name of station"));
                Assert.True(((DtmListAdapter)host.Field("dtmListAdapter")).IsValid);
            }
        }

        /// <summary>
        /// An address that is no IP address is refused: the entry shows its address again, and a later
        /// valid edit of the entry is taken.
        /// </summary>
        [Fact]
        public void InvalidIpAddressIsRefused()
        {
            using (GuiHost<OfflineGui> host = GuiHost<OfflineGui>.New(new SystemOfflineDeviceModel(), new SystemOfflineSession(), Fill))
            {
                // 300 is out of range for a byte of an IPv4 address, so the text is no IP address
                // and the old address is shown again.
                Edit(Grid(host), 0, "IP address", "127.0.0.300");
                Assert.Equal("127.0.0.21", Cell(Grid(host), 0, "IP address"));

                // The earlier refusal does not block later edits of the same row.
                Edit(Grid(host), 0, "Name of station", "device-c");
                Assert.Equal("device-c", Cell(Grid(host), 0, "Name of station"));
            }
        }
    }
}
