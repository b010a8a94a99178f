/*
 * Checks that the offline screen shows the planned devices held in the session's topology
 * management. Session builds a full session with full user capabilities and writes the given
 * ConfiguredDtm list into ConfiguredDtms. Device builds the offline device model. GuiHost
 * activates OfflineGui over both, and the test reads the grid and its columns by field name to
 * compare each row's tag, spur text and address text.
 */
using System.Linq;
using BrinoLin.BasicDataTypes;
using Calveto.Dortador.DeviceModel.Structure;
using Calveto.Dortador.Gui.Offline;
using Calveto.Dortador.Shared;
using GUIBase.Tests;
using PrireLin.Frameworks.DataObjects;
using Xunit;

namespace Calveto.Tests
{
    public class OfflineGuiTests
    {
        private static SystemOfflineSession Session(params ConfiguredDtm[] children)
        {
            SystemOfflineSession session = new SystemOfflineSession();
            session.InitializeFull("CalvetoSession", true);
            session.UserInformation.UserCapabilities.Value = PrireLin.DataTypes.EUserCapabilities.Full;
            // the planned devices of the spurs, as the topology management's reconciliation writes them (not modified in the session)
            session.TopologyManagement.ConfiguredDtms.SetVariantValueAndFlags(new GenericListValue<ConfiguredDtm>(children.ToList()), PrireLin.Frameworks.DataObjects.Framework.EDataObjectFlags.None,
                PrireLin.Frameworks.DataObjects.Framework.EDataObjectFlags.NotSourceSynchronized | PrireLin.Frameworks.DataObjects.Framework.EDataObjectFlags.SessionModified);
            return session;
        }

        private static SystemOfflineDeviceModel Device()
        {
            SystemOfflineDeviceModel device = new SystemOfflineDeviceModel();
            device.InitializeFull("Calveto", false);
            return device;
        }

        /// <summary>The offline screen (spur plan) lists the planned devices with their tag, spur and address.</summary>
        [Fact]
        public void OfflineScreenListsThePlannedDevicesOfTheSpurs()
        {
            // The assertions trace these values into the grid: "PT-101" appears as the tag,
            // "Spur01" shows as "Spur 1", and address 5 shows as "AutoDetect (5)".
            SystemOfflineSession session = Session(
                new ConfiguredDtm("child1", "Spur01", 5u, "PT-101"),
                new ConfiguredDtm("child2", "Spur03", 7u, "FT-202"));
            using (GuiHost<OfflineGui> host = new GuiHost<OfflineGui>(Device(), session))
            {
                // A failed activation ends the test before the grid is read.
                Assert.Same(BrinoLin.Infrastructure.Exceptions.CoDIAException.Success, host.ActivationResult);
                // Controls are fetched through host.Field by their field names, so renaming those
                // fields breaks the test.
                PrireLin.Components.GUI.Xceed.Grid.ExtendedGridControl grid = (PrireLin.Components.GUI.Xceed.Grid.ExtendedGridControl)host.Field("gridDtmList");
                Xceed.Grid.Column tag = (Xceed.Grid.Column)host.Field("columnDtmTag");
                Xceed.Grid.Column channel = (Xceed.Grid.Column)host.Field("columnDtmChannel");
                Xceed.Grid.Column address = (Xceed.Grid.Column)host.Field("columnDtmAddress");
                // Rows are expected in the order the configured devices were given.
                Xceed.Grid.DataRow[] rows = grid.DataRows.Cast<Xceed.Grid.DataRow>().ToArray();
                Assert.Equal(new[] { "PT-101", "FT-202" }, rows.Select(r => (string)r.Cells[tag.Index].Value).ToArray());
                // the spur and address texts the screen gives through its cell viewers' QueryText
                Assert.Equal(new[] { "Spur 1", "Spur 3" }, rows.Select(r => r.Cells[channel.Index].GetDisplayText()).ToArray());
                Assert.Equal(new[] { "AutoDetect (5)", "AutoDetect (7)" }, rows.Select(r => r.Cells[address.Index].GetDisplayText()).ToArray());
            }
        }
    }
}
