/*
 * Builds the PNPB DTM's offline screen over a fully initialized device model and an offline
 * session whose topology management holds the configured child DTMs. It then checks both how the
 * grid is put together and which rows it shows. Session and Device prepare these two objects
 * before GuiHost activates the screen. Each test builds its own pair, so no state carries over
 * between tests.
 */
using System.Collections.Generic;
using System.Linq;
using BrinoLin.BasicDataTypes;
using GUIBase.Tests;
using PnpbDtm.DeviceModel.Structure;
using PnpbDtm.Gui.Offline;
using PnpbDtm.Shared;
using PrireLin.Frameworks.DataObjects;
using Xunit;

namespace PnpbDtm.Tests
{
    public class OfflineGuiTests
    {
        private static SystemOfflineSession Session(params ConfiguredDtm[] children)
        {
            SystemOfflineSession session = new SystemOfflineSession();
            // Initialized in full and given full user capabilities before the child list is set,
            // so the children are in place when the screen activates.
            session.InitializeFull("PnpbDtmSession", true);
            session.UserInformation.UserCapabilities.Value = PrireLin.DataTypes.EUserCapabilities.Full;
            // the configured child DTMs, as the topology management hands them to the session
            session.TopologyManagement.ConfiguredDtms.SetVariantValueAndFlags(new GenericListValue<ConfiguredDtm>(children.ToList()), PrireLin.Frameworks.DataObjects.Framework.EDataObjectFlags.None,
                PrireLin.Frameworks.DataObjects.Framework.EDataObjectFlags.NotSourceSynchronized | PrireLin.Frameworks.DataObjects.Framework.EDataObjectFlags.SessionModified);
            return session;
        }

        private static SystemOfflineDeviceModel Device()
        {
            SystemOfflineDeviceModel device = new SystemOfflineDeviceModel();
            device.InitializeFull("PnpbDtm", false);
            return device;
        }

        /// <summary>
        /// The offline screen builds on the Xceed grid (the designer's template cells bound to their columns, the
        /// address and tag cells with their editors) and activates on the offline session.
        /// </summary>
        [Fact]
        public void OfflineScreenBuildsItsChildDtmGridAndActivates()
        {
            SystemOfflineSession session = Session(new ConfiguredDtm("child1", "Segment1", 5u, "PT-101"));
            using (GuiHost<OfflineGui> host = new GuiHost<OfflineGui>(Device(), session))
            {
                // Same compares references, so activation must hand back the shared Success
                // instance itself.
                Assert.Same(BrinoLin.Infrastructure.Exceptions.CoDIAException.Success, host.ActivationResult);
                Xceed.Grid.DataRow template = (Xceed.Grid.DataRow)host.Field("dataRowTemplateDtmList");
                Xceed.Grid.Column address = (Xceed.Grid.Column)host.Field("columnDtmAddress");
                // Looks the cell up by the column's index and then checks the link back to the
                // column, so a template cell at the wrong position fails here.
                Xceed.Grid.Cell addressCell = template.Cells[address.Index];
                Assert.Same(address, addressCell.ParentColumn);
                Assert.NotNull(addressCell.CellEditorManager);
            }
        }

        /// <summary>The configured child DTMs of the session are the grid's rows (tag, address, segment).</summary>
        [Fact]
        public void OfflineScreenListsTheConfiguredChildDtms()
        {
            SystemOfflineSession session = Session(new ConfiguredDtm("child1", "Segment1", 5u, "PT-101"), new ConfiguredDtm("child2", "Segment3", 7u, "TT-102"));
            using (GuiHost<OfflineGui> host = new GuiHost<OfflineGui>(Device(), session))
            {
                Xceed.Grid.GridControl grid = (Xceed.Grid.GridControl)host.Field("gridDtmList");
                Xceed.Grid.Column tag = (Xceed.Grid.Column)host.Field("columnDtmTag");
                // Rows follow the order of the session's list: PT-101 from child1 first, then
                // TT-102 from child2.
                Assert.Equal(2, grid.DataRows.Count);
                Assert.Equal("PT-101", grid.DataRows[0].Cells[tag.Index].Value);
                Assert.Equal("TT-102", grid.DataRows[1].Cells[tag.Index].Value);
            }
        }
    }
}
