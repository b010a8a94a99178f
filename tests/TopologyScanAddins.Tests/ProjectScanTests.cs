using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Xml;
using Addins.Tests;
using Jigfdt.Fdt100;
using Moq;
using OEMFDTContainer.Runtime;
using PF.FT.Communication.Pfdcp;
using ProfinetIOStack;
using PWBaseAddin.BaseClasses;
using PWBaseAddin.TopologyScan.Classes;
using PWBaseAddin.TopologyScan.Classes.Issues;
using PWID.Classes;
using PWID.Enumerations;
using PWID.Interfaces;
using Xunit;

namespace TopologyScanAddins.Tests
{
    /// <summary>
    /// A topology scan of a project with the PnioComm communication DTM (077): the engine asks the DTM's channel
    /// with the FDT scan request of its bus category, the DTM scans the Profinet segment (DCP over the stand-ins)
    /// and answers its container, PWDO's container of the DTM (035) hands the answer on to the engine registered
    /// with the project node, and the device found, which the project does not hold, becomes a new-device issue.
    /// </summary>
    public class ProjectScanTests : IDisposable
    {
        private const string CADDINID = "{626ae439-775d-46e1-ac37-260aed5e0561}";
        private const string CDTMID = "PnioComm1";

        private readonly AddinHost m_Host = new AddinHost();
        private readonly DeviceStandIn m_Device = new DeviceStandIn(IPAddress.Parse("127.0.0.91")) { VendorId = 0x11E, DeviceId = 0x0A01, Instance = 1 };
        private readonly PnioDeviceStation m_Station;

        public ProjectScanTests()
        {
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            m_Station = new PnioDeviceStation(m_Device, "device-t", "Test device", new byte[] { 0, 0x0A, 0x1B, 0x2C, 0x3D, 0x91 });
            m_Station.Values["Serial"] = "4711";
            m_Station.Values["SoftwareRevision"] = "V1.3";
            PfdcpSegment.Attach(m_Station);
        }

        public void Dispose()
        {
            PfdcpSegment.Detach(m_Station);
            m_Device.Dispose();
        }

        [Fact]
        public void ScanOfThePnioCommDtmFindsTheSegmentsDeviceAsANewDevice()
        {
            // PWDO's container of the DTM, as the runtime asks for it; the runtime's own container hands the DTM's
            // scan answers to it.
            var pwdo = new WELMELOR.Classes.clsPWDO();
            // (PWDO's start makes its container list; the rest of its start, the runtime and catalogue, is not needed here.)
            typeof(WELMELOR.Classes.clsPWDO).GetField("m_FDTContainerList", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(pwdo, Activator.CreateInstance(typeof(WELMELOR.Classes.clsPWDO).GetField("m_FDTContainerList", BindingFlags.Instance | BindingFlags.NonPublic).FieldType));
            IFdtContainer container = ((IDTMCallbackInterceptor)pwdo).GetEnvironment(CDTMID, null);
            var runtime = new Mock<IFdtContainer>();
            runtime.Setup(c => c.LockDataSet(It.IsAny<string>())).Returns(true);
            runtime.Setup(c => c.UnlockDataSet(It.IsAny<string>())).Returns(true);
            runtime.As<IDtmEvents>();
            runtime.As<IFdtTopology>().Setup(t => t.GetChildNodes(It.IsAny<string>(), It.IsAny<string>())).Returns("<FDT xmlns=\"x-schema:DTMSystemTagListSchema.xml\"><DtmSystemTags/></FDT>");
            runtime.As<IDtmScanEvents>().Setup(s => s.OnScanResponse(It.IsAny<string>(), It.IsAny<string>()))
                .Callback((string id, string response) => ((IDtmScanEvents)container).OnScanResponse(id, response));

            PnioComm.Dtm.Dtm dtm = new PnioComm.Dtm.Dtm();
            var information = new XmlDocument();
            information.LoadXml(((IDtmInformation)dtm).GetInformation());
            XmlElement devicetype = (XmlElement)information.SelectSingleNode("//*[local-name()='DtmDeviceType']");
            Assert.True(((IDtm)dtm).InitNew("<FDT xmlns=\"x-schema:DTMInitSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" + devicetype.OuterXml + "</FDT>"));
            Assert.True(((IDtm)dtm).Environment(CDTMID, runtime.Object));
            Assert.True(((IDtm)dtm).Config("<FDT xmlns=\"x-schema:FDTUserInformationSchema.xml\"><FDTUserInformation userName=\"test\" userLevel=\"planningEngineer\" administrator=\"0\" oemService=\"0\"/></FDT>"));
            Assert.True(((IDtm)dtm).SetCommunication(null));

            // The project node of the DTM: its observers go to PWDO, as the device object's node hands them on.
            MethodInfo addobserver = typeof(WELMELOR.Classes.clsPWDO).GetMethod("AddObserver", BindingFlags.Instance | BindingFlags.NonPublic);
            MethodInfo deleteobserver = typeof(WELMELOR.Classes.clsPWDO).GetMethod("DeleteObserver", BindingFlags.Instance | BindingFlags.NonPublic);
            var node = new Mock<IQuaneVelProjectNode>();
            node.Setup(n => n.Id).Returns(CDTMID);
            node.Setup(n => n.NodeTyp).Returns(QuaneVelEnumProjectNodeTyp.Device);
            node.Setup(n => n.DeviceName).Returns("PnioComm");
            node.Setup(n => n.Tagname).Returns(CDTMID);
            node.Setup(n => n.Address).Returns("");
            node.Setup(n => n.Parents).Returns(new List<IQuaneVelProjectNode>().AsReadOnly());
            node.Setup(n => n.Children).Returns(new List<IQuaneVelProjectNode>().AsReadOnly());
            node.Setup(n => n.EndGetObjectPointer(It.IsAny<IAsyncResult>())).Returns(dtm);
            node.Setup(n => n.BeginAddObjectCallbackObserver(It.IsAny<string>(), It.IsAny<object>(), It.IsAny<AsyncCallback>(), It.IsAny<object>()))
                .Callback((string id, object observer, AsyncCallback cb, object st) => addobserver.Invoke(pwdo, new[] { CDTMID, observer }));
            node.Setup(n => n.BeginRemoveObjectCallbackObserver(It.IsAny<string>(), It.IsAny<object>(), It.IsAny<AsyncCallback>(), It.IsAny<object>()))
                .Callback((string id, object observer, AsyncCallback cb, object st) => deleteobserver.Invoke(pwdo, new[] { CDTMID, observer }));
            SetUpProject(node.Object);

            var addin = (clsPWBaseAddin)m_Host.LoadAddin(CADDINID);
            // The program folder holds the transformations of the protocol-specific scan results (TopologyScan\FDT121).
            Mock.Get(m_Host.UiKernel.Object.SystemInformation).Setup(s => s.Path).Returns(m_Host.ProgramFolder);
            using (var engine = new clsScanEngine(addin, null, true, true, QuaneVelEnumProjectViewSort.TopologyIndependent))
            using (var finished = new ManualResetEvent(false))
            {
                engine.OnScanFinished += source => finished.Set();
                clsTopologyNode dtmnode = engine.GetNode(node.Object);
                Assert.Equal(1, engine.StartScan(dtmnode, true, null));
                Assert.True(finished.WaitOne(40000));

                Assert.Empty(dtmnode.ErrorLogList);
                clsTopologyNode found = Assert.Single(dtmnode.GetChildren(false));
                Assert.Equal(enumTopologyNodeType.PhysicalDevice, found.NodeType);
                var issue = Assert.IsType<clsIssueDeviceMatch>(Assert.Single(found.IssueList));
                Assert.Equal(enumIssueType.NoDevice, issue.IssueType);
                Assert.Equal("127.0.0.91", found.IdList.GetItem(enumSemanticId.IdAddress)?.Value);
                Assert.Equal(enumTopologyNodeScanState.Scanned, found.ScanState);
            }
        }

        private void SetUpProject(IQuaneVelProjectNode node)
        {
            var project = new Mock<IQuaneVelProject>();
            project.Setup(p => p.Collection).Returns(new List<IQuaneVelProjectNode> { node }.AsReadOnly());
            var catalogue = new Mock<IQuaneVelCatalogue>();
            catalogue.Setup(c => c.Collection).Returns(new List<IQuaneVelCatalogueNode>().AsReadOnly());
            var invoker = new Mock<IQuaneVelGUIThreadInvoker>();
            invoker.Setup(i => i.InvokeRequired).Returns(false);
            var parameter = new Mock<IQuaneVelProgramParameter>();
            parameter.As<IQuaneVelProgramParameter2>().Setup(p => p.GetParameterItem("ProjectViewSort")).Returns("TopologyIndependent");
            parameter.Setup(p => p.Parameter).Returns("");
            m_Host.Kernel.Setup(k => k.Project).Returns(project.Object);
            m_Host.Kernel.Setup(k => k.Catalogue).Returns(catalogue.Object);
            m_Host.Kernel.Setup(k => k.UserRole).Returns((QuaneVelEnumUserRole)3);
            m_Host.UiKernel.Setup(u => u.GUIThreadInvoker).Returns(invoker.Object);
            m_Host.UiKernel.Setup(u => u.ProgramParameter).Returns(parameter.Object);
            Mock.Get(m_Host.UiKernel.Object.SystemInformation).Setup(s => s.CommonAppSettingsPath).Returns(m_Host.SystemFolder);
            Mock.Get(m_Host.UiKernel.Object.SystemInformation).Setup(s => s.CurrentUserRegistryPath).Returns(AddinHost.RegistryPath);
            Mock.Get(m_Host.UiKernel.Object.SystemInformation).Setup(s => s.LocalMachineRegistryPath).Returns(AddinHost.RegistryPath);
        }
    }
}
