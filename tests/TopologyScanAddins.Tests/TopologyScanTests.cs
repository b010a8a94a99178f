using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Addins.Tests;
using Moq;
using PWBaseAddin.BaseClasses;
using PWBaseAddin.TopologyScan.Classes;
using PWID.Enumerations;
using PWID.Interfaces;
using Xunit;

namespace TopologyScanAddins.Tests
{
    /// <summary>
    /// The topology scan add-in (022) as the frame loads it: its WinForms scan view opens, and a scan of a
    /// project without DTMs runs to its end and finds nothing.
    /// </summary>
    public class TopologyScanTests
    {
        private const string CADDINID = "{626ae439-775d-46e1-ac37-260aed5e0561}";

        private readonly AddinHost m_Host = new AddinHost();
        private readonly Mock<IQuaneVelProject> m_Project = new Mock<IQuaneVelProject>();

        public TopologyScanTests()
        {
            m_Project.Setup(p => p.Collection).Returns(new List<IQuaneVelProjectNode>().AsReadOnly());
            Mock<IQuaneVelCatalogue> catalogue = new Mock<IQuaneVelCatalogue>();
            catalogue.Setup(c => c.Collection).Returns(new List<IQuaneVelCatalogueNode>().AsReadOnly());
            Mock<IQuaneVelGUIThreadInvoker> invoker = new Mock<IQuaneVelGUIThreadInvoker>();
            invoker.Setup(i => i.InvokeRequired).Returns(false);
            Mock<IQuaneVelProgramParameter> parameter = new Mock<IQuaneVelProgramParameter>();
            parameter.As<IQuaneVelProgramParameter2>().Setup(p => p.GetParameterItem("ProjectViewSort")).Returns("TopologyIndependent");
            parameter.Setup(p => p.Parameter).Returns("");
            m_Host.Kernel.Setup(k => k.Project).Returns(m_Project.Object);
            m_Host.Kernel.Setup(k => k.Catalogue).Returns(catalogue.Object);
            m_Host.Kernel.Setup(k => k.UserRole).Returns((QuaneVelEnumUserRole)3);
            m_Host.UiKernel.Setup(u => u.GUIThreadInvoker).Returns(invoker.Object);
            m_Host.UiKernel.Setup(u => u.ProgramParameter).Returns(parameter.Object);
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
            IntPtr handle = view.Handle;

            using (clsScanEngine engine = new clsScanEngine((clsPWBaseAddin)addin, null, true, true, QuaneVelEnumProjectViewSort.TopologyIndependent))
            using (ManualResetEvent finished = new ManualResetEvent(false))
            {
                engine.OnScanFinished += source => finished.Set();
                Assert.Equal(1, engine.StartScan(null, false, null));
                Assert.True(finished.WaitOne(10000));
                clsTopologyNode root = Assert.Single(engine.NodeList);
                Assert.Equal(enumTopologyNodeType.Project, root.NodeType);
                Assert.Equal(enumTopologyNodeScanState.Finished, root.ScanState);
                Assert.Empty(root.IssueList);
            }
            view.Dispose();
        }
    }
}
