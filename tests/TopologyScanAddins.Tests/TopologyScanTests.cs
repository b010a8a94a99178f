/*
 * Loads the topology scan add-in through AddinHost against a mocked kernel whose project and
 * catalogue are empty unless a test replaces the project's collection, then drives its WinForms
 * scan view. The first test opens the view and runs a clsScanEngine directly, waiting on its
 * finish event. The second hosts the view in a shown form, starts a scan with the Start button and
 * pumps messages until the tree's selection moves. It then reads the scan tree grid and the error
 * log grid.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Addins.Tests;
using Moq;
using PWBaseAddin.BaseClasses;
using PWBaseAddin.TopologyScan.Classes;
using PWID.Enumerations;
using PWID.Interfaces;
using PWTopologyScan.Classes;
using PWTopologyScan.Controls;
using IxmeLix.GridControl.Controls.Grid;
using Xunit;

namespace TopologyScanAddins.Tests
{
    /// <summary>
    /// The topology scan add-in (022) as the frame loads it: its WinForms scan view opens, and a scan of a
    /// project without DTMs runs to its end and finds nothing; the view's own scan shows the project's nodes
    /// with their state in its scan tree and a selected node's error log.
    /// </summary>
    public class TopologyScanTests
    {
        private const string CADDINID = "{626ae439-775d-46e1-ac37-260aed5e0561}";

        private readonly AddinHost m_Host = new AddinHost();
        private readonly Mock<IQuaneVelProject> m_Project = new Mock<IQuaneVelProject>();

        public TopologyScanTests()
        {
            // The default project is empty. The second test replaces this setup with a one-device
            // collection before it loads the add-in.
            m_Project.Setup(p => p.Collection).Returns(new List<IQuaneVelProjectNode>().AsReadOnly());
            Mock<IQuaneVelCatalogue> catalogue = new Mock<IQuaneVelCatalogue>();
            catalogue.Setup(c => c.Collection).Returns(new List<IQuaneVelCatalogueNode>().AsReadOnly());
            Mock<IQuaneVelGUIThreadInvoker> invoker = new Mock<IQuaneVelGUIThreadInvoker>();
            // The invoker reports that no thread switch is needed; its other members keep the mock
            // defaults.
            invoker.Setup(i => i.InvokeRequired).Returns(false);
            Mock<IQuaneVelProgramParameter> parameter = new Mock<IQuaneVelProgramParameter>();
            // The ProjectViewSort parameter matches the TopologyIndependent sort that the first
            // test passes to clsScanEngine.
            parameter.As<IQuaneVelProgramParameter2>().Setup(p => p.GetParameterItem("ProjectViewSort")).Returns("TopologyIndependent");
            parameter.Setup(p => p.Parameter).Returns("");
            m_Host.Kernel.Setup(k => k.Project).Returns(m_Project.Object);
            m_Host.Kernel.Setup(k => k.Catalogue).Returns(catalogue.Object);
            m_Host.Kernel.Setup(k => k.UserRole).Returns((QuaneVelEnumUserRole)3);
            m_Host.UiKernel.Setup(u => u.GUIThreadInvoker).Returns(invoker.Object);
            m_Host.UiKernel.Setup(u => u.ProgramParameter).Returns(parameter.Object);
            // Mock.Get works only on a mocked object, so SystemInformation must be a mock supplied
            // by AddinHost. The settings path and both registry paths are pointed at the host's
            // folder and key.
            Mock.Get(m_Host.UiKernel.Object.SystemInformation).Setup(s => s.CommonAppSettingsPath).Returns(m_Host.SystemFolder);
            Mock.Get(m_Host.UiKernel.Object.SystemInformation).Setup(s => s.CurrentUserRegistryPath).Returns(AddinHost.RegistryPath);
            Mock.Get(m_Host.UiKernel.Object.SystemInformation).Setup(s => s.LocalMachineRegistryPath).Returns(AddinHost.RegistryPath);
        }

        [Fact]
        public void ScanViewOpensAndAScanOfAProjectWithoutDtmsFindsNothing()
        {
            IQuaneVelAddinKernel addin = m_Host.LoadAddin(CADDINID);
            Assert.NotNull(addin);

            UserControl view = m_Host.LoadControl<UserControl>(addin, QuaneVelEnumUserinterfaceType.Userinterface, "FORMSCONTROL", new Mock<IQuaneVelWindow>());
            Assert.Equal("PWTopologyScan.ctrlTopologyScan", view.GetType().FullName);
            // Reading Handle creates the view's window handle without showing the view.
            IntPtr handle = view.Handle;

            using (clsScanEngine engine = new clsScanEngine((clsPWBaseAddin)addin, null, true, true, QuaneVelEnumProjectViewSort.TopologyIndependent))
            using (ManualResetEvent finished = new ManualResetEvent(false))
            {
                // The handler is attached before StartScan, so a scan that finishes quickly still
                // sets the event.
                engine.OnScanFinished += source => finished.Set();
                Assert.Equal(1, engine.StartScan(null, false, null));
                // Waits at most ten seconds; a false result fails the test instead of letting it
                // hang.
                Assert.True(finished.WaitOne(10000));
                // With no project nodes the engine's list holds only the Project root, which
                // finishes with no issues.
                clsTopologyNode root = Assert.Single(engine.NodeList);
                Assert.Equal(enumTopologyNodeType.Project, root.NodeType);
                Assert.Equal(enumTopologyNodeScanState.Finished, root.ScanState);
                Assert.Empty(root.IssueList);
            }
            view.Dispose();
        }

        [Fact]
        public void ScanTreeShowsTheNodesStatesAndASelectedNodesErrorLog()
        {
            // a device of the project whose DTM PWDO cannot give: its scan fails with an error log entry
            Mock<IQuaneVelProjectNode> device = new Mock<IQuaneVelProjectNode>();
            device.Setup(n => n.Id).Returns("Device1");
            device.Setup(n => n.NodeTyp).Returns(QuaneVelEnumProjectNodeTyp.Device);
            device.Setup(n => n.Tagname).Returns("Device1");
            device.Setup(n => n.DeviceName).Returns("Device");
            device.Setup(n => n.Parents).Returns(new List<IQuaneVelProjectNode>().AsReadOnly());
            device.Setup(n => n.Children).Returns(new List<IQuaneVelProjectNode>().AsReadOnly());
            // This replaces the constructor's empty collection and must come before LoadAddin
            // below, so the add-in sees the device.
            m_Project.Setup(p => p.Collection).Returns(new List<IQuaneVelProjectNode> { device.Object }.AsReadOnly());
            UserControl view = m_Host.LoadControl<UserControl>(m_Host.LoadAddin(CADDINID), QuaneVelEnumUserinterfaceType.Userinterface, "FORMSCONTROL", new Mock<IQuaneVelWindow>());
            using (Form form = new Form())
            {
                form.Controls.Add(view);
                // The form is shown so the view and its grids are created and laid out before they
                // are searched.
                form.Show();
                // Find searches all nested controls. Indexing [0] throws if no control has that
                // name.
                ctrlScanTree tree = (ctrlScanTree)view.Controls.Find("ctrlScanTree", true)[0];
                DataGridControl grid = (DataGridControl)tree.Controls.Find("gridData", true)[0];
                // The sorted rows are the Project root first and then the device, by tag.
                Assert.Equal(new[] { "Project", "Device1" }, grid.GetSortedRowList<clsNodeItem>().Select(r => r.TAG));

                // Start scans the selected device; when the scan has finished, the tree selects the first node.
                clsTopologyNode node = grid.GetSortedRowList<clsNodeItem>()[1].Node;
                tree.SetSelectedNode(node);
                ((Button)view.Controls.Find("btStart", true)[0]).PerformClick();
                Stopwatch watch = Stopwatch.StartNew();
                // The loop ends when the tree's selection moves away from the device or after ten
                // seconds. DoEvents runs queued UI work on this thread. A timeout is caught by the
                // assertion that follows.
                while (tree.SelectedNode == node && watch.ElapsedMilliseconds < 10000)
                {
                    Application.DoEvents();
                }
                Assert.Equal(enumTopologyNodeType.Project, tree.SelectedNode?.NodeType);
                // Only the selected device was scanned: the project row stays NotScanned and the
                // device, which has no DTM, ends in InternalError.
                Assert.Equal(new[] { "NotScanned", "InternalError" }, grid.GetSortedRowList<clsNodeItem>().Select(r => r.STATE));

                // Selecting the device again makes the error log show its entries.
                tree.SetSelectedNode(node);
                DataGridControl log = (DataGridControl)view.Controls.Find("ctrlErrorLog", true)[0].Controls.Find("gridData", true)[0];
                // The failed scan left exactly one entry in the device's log.
                Assert.Equal(1, log.RowCount);
            }
        }
    }
}
