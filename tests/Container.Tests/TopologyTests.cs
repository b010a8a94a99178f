using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using Jigfdt.Fdt100;
using Moq;
using PWID.EventArgs;
using PWID.Interfaces;
using PWID.Intern.Interfaces;
using WELMELOR.Tests;
using Xunit;

namespace Container.Tests
{
    public class TopologyTests
    {
        private static object DtmOf(IQuaneVelProjectNode node) => node.EndGetObjectPointer(node.BeginGetObjectPointer("1", null, null));

        /// <summary>The frame as the DTM's FDT 1.2 host calls it (054's DTMCallbacks over the container the DTM was given).</summary>
        private static IFdtTopology FrameOf(object dtm)
        {
            FieldInfo callbacks = typeof(BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy.DTMTransparentProxyBase)
                .GetField("_dtmCallbacks", BindingFlags.Instance | BindingFlags.NonPublic);
            return (IFdtTopology)callbacks.GetValue(dtm);
        }

        private static string[] ChildTags(string childNodes)
        {
            var doc = new XmlDocument();
            doc.LoadXml(childNodes);
            return doc.SelectNodes("/*/*[local-name()='DtmChildList']/*[local-name()='DtmSystemTagList']/*/@systemTag").Cast<XmlAttribute>().Select(a => a.Value).ToArray();
        }

        /// <summary>
        /// PWDO started as the kernel starts it (the project's nodes found in nodes) and the catalogue's DTM, PnioComm
        /// registered here, added at the project's top.
        /// </summary>
        private static IQuaneVelProjectNode AddPnioCommAtTheTop(PwdoEnvironment env, Dictionary<string, IQuaneVelProjectNode> nodes)
        {
            RegAsm.Registration.Register(typeof(PnioComm.Dtm.Dtm).Assembly, true);
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            var project = new Mock<IQuaneVelProject>();
            project.Setup(p => p.GetProjectNode(It.IsAny<string>())).Returns((string id) => nodes.TryGetValue(id, out var n) ? n : null);
            env.Kernel.SetupGet(k => k.Project).Returns(project.Object);

            IQuaneVelDeviceInt device = env.StartDevice();
            IQuaneVelProjectNode node = device.EndCreateNode(device.BeginCreateNode(null, Assert.Single(PwdoEnvironment.ScanCatalogue(device)), false, null, null));
            nodes[node.Id] = node;
            return node;
        }

        /// <summary>
        /// Through PWDO: the PnioComm DTM of a project asks the frame for the children of its channel (none) and for
        /// the catalogue's DTM types, creates a PnpbDtm gateway from them below its channel; the child is started,
        /// stands in the project's topology under the parent's channel and is found back after the project is saved
        /// and loaded again.
        /// </summary>
        [Fact]
        public void CommunicationDtmCreatesAChildThroughTheContainerThatIsSavedWithTheProject()
        {
            var nodes = new Dictionary<string, IQuaneVelProjectNode>();
            using (var env = new PwdoEnvironment(false))
            {
                try
                {
                    IQuaneVelProjectNode node = AddPnioCommAtTheTop(env, nodes);
                    object parent = DtmOf(node);
                    Assert.IsType<PnioComm.Dtm.Dtm>(parent);
                    IFdtTopology frame = FrameOf(parent);
                    string channel = ((IFdtChannel)((IDtmChannel)parent).GetChannels().Cast<object>().First()).GetChannelPath();

                    Assert.Empty(ChildTags(frame.GetChildNodes(node.Id, channel)));

                    RegAsm.Registration.Register(typeof(PnpbDtm.Dtm.Dtm).Assembly, true);
                    var infos = new XmlDocument();
                    infos.LoadXml(frame.GetDtmInfoList());
                    // the gateway's device type: the one that requires a Profinet IO channel
                    XmlElement gateway = infos.SelectNodes("//*[local-name()='DtmDeviceType']").Cast<XmlElement>()
                        .First(t => t.SelectSingleNode("*[local-name()='BusCategories']/*[@busCategory='DFC98364-DAB8-493B-BB92-23B3F92FEBCD']/*[@communicationType='required']") != null);
                    string deviceType = "<FDT xmlns=\"x-schema:DTMInitSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" + gateway.OuterXml + "</FDT>";

                    string childTag = frame.CreateChild(deviceType, channel);
                    Assert.False(string.IsNullOrEmpty(childTag));
                    Assert.Equal(new[] { childTag }, ChildTags(frame.GetChildNodes(node.Id, channel)));
                    // the child is started: its parameters answer through the parent's host
                    var child = Assert.IsAssignableFrom<IDtmParameter>(frame.GetDtmForSystemTag(childTag));
                    Assert.Contains("DtmDevice", child.GetParameters("FDT"));
                    Assert.True(frame.ReleaseDtmForSystemTag(childTag));

                    // the kernel saves the project; a new PWDO loads it: the child stands below the parent's channel
                    env.Database.Raise(d => d.BeforeSaveEvent += null, new QuaneVelEventBaseArgs());
                    var nodeint = (IQuaneVelProjectNodeInt)node;
                    IQuaneVelPersistentDataItem item = nodeint.EndGetPersistentData(nodeint.BeginGetPersistentData(true, null, null));
                    IQuaneVelDeviceInt reloaded = env.StartDevice();
                    var catalogue = new Mock<IQuaneVelCatalogue>();
                    catalogue.SetupGet(c => c.Collection).Returns(PwdoEnvironment.ScanCatalogue(reloaded));
                    env.Kernel.SetupGet(k => k.Catalogue).Returns(catalogue.Object);
                    IQuaneVelProjectNode loaded = reloaded.EndCreateNodeFromBlob(reloaded.BeginCreateNodeFromBlob(null, item, null, null));
                    nodes[loaded.Id] = loaded;
                    env.Database.Raise(d => d.UpdatedEvent += null, new QuaneVelEventActionProjectArgs("1", true, null, "Project"));

                    IFdtTopology reloadedFrame = FrameOf(DtmOf(loaded));
                    Assert.Equal(new[] { childTag }, ChildTags(reloadedFrame.GetChildNodes(loaded.Id, channel)));
                    Assert.NotNull(reloadedFrame.GetDtmForSystemTag(childTag));
                }
                finally
                {
                    // the registry of the test process is shared by the tests of this project
                    RegAsm.Registration.Unregister(typeof(PnpbDtm.Dtm.Dtm).Assembly);
                    RegAsm.Registration.Unregister(typeof(PnioComm.Dtm.Dtm).Assembly);
                }
            }
        }
    }
}
