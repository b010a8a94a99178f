using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Jigfdt.Fdt100;
using Moq;
using PWID.Classes;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using PWID.Intern.Interfaces;
using WELMELOR.Tests;
using Xunit;

namespace Container.Tests
{
    public class DtmLifecycleTests
    {
        private const string DataTypes = "x-schema:FDTDataTypesSchema.xml";

        private static XmlDocument Parameters(IDtmParameter dtm)
        {
            var doc = new XmlDocument();
            doc.LoadXml(dtm.GetParameters("FDT"));
            return doc;
        }

        private static XmlElement Device(XmlDocument parameters) => (XmlElement)parameters.SelectSingleNode("//*[local-name()='DtmDevice']");

        private static object DtmOf(IQuaneVelProjectNode node) => node.EndGetObjectPointer(node.BeginGetObjectPointer("1", null, null));

        /// <summary>
        /// Through PWDO as the kernel loads it: the registered RalveZo DTM added from the catalogue is started by the
        /// container (InitNew, its container, the user), its function menu lists its functions, and a parameter
        /// set through it is saved with the project and found back when a new PWDO loads the project.
        /// </summary>
        [Fact]
        public void DtmAddedThroughPwdoStartsListsItsFunctionsAndKeepsItsParametersOverSaveAndReload()
        {
            var nodes = new Dictionary<string, IQuaneVelProjectNode>();
            using (var env = new PwdoEnvironment(false))
            {
                RegAsm.Registration.Register(typeof(RalveZo.Dtm.RalveZo).Assembly, true);
                // the frame's GUI thread, as the DTM's GUI class registers it
                PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
                var project = new Mock<IQuaneVelProject>();
                project.Setup(p => p.GetProjectNode(It.IsAny<string>())).Returns((string id) => nodes.TryGetValue(id, out var n) ? n : null);
                env.Kernel.SetupGet(k => k.Project).Returns(project.Object);

                IQuaneVelDeviceInt device = env.StartDevice();
                // RalveZo requires a PA segment: a PnpbDtm gateway's channel, below PnioComm's channel
                RegAsm.Registration.Register(typeof(PnioComm.Dtm.Dtm).Assembly, true);
                RegAsm.Registration.Register(typeof(PnpbDtm.Dtm.Dtm).Assembly, true);
                var entries = PwdoEnvironment.ScanCatalogue(device);
                env.Kernel.SetupGet(k => k.Catalogue).Returns(Mock.Of<IQuaneVelCatalogue>(c => c.Collection == entries));
                IQuaneVelProjectNode node = null;
                foreach (string name in new[] { "PNIO CommDTM", "HD2-GTR-4PA.PN", "D0-TI-Ex8.PA" })
                {
                    node = device.EndCreateNode(device.BeginCreateNode(node?.Children[0], entries.Single(c => c.Name == name), false, null, null));
                    foreach (IQuaneVelProjectNode n in node.Children.Prepend(node))
                    {
                        nodes[n.Id] = n;
                    }
                }

                // started: the function menu has the DTM's functions
                List<QuaneVelMenuItem> menu = node.EndGetMenu(node.BeginGetMenu(QuaneVelEnumMenuTyp.PWID_MENU_ADVANCED, null, null)).ToList();
                Assert.Contains(menu, m => m.Caption == "Online Parameterization" && m.HasUi);
                Assert.Contains(menu, m => m.UiTyp == QuaneVelEnumUserinterfaceType.PW_FRM_DIAGNOSIS);

                var dtm = (IDtmParameter)DtmOf(node);
                XmlDocument parameters = Parameters(dtm);
                Device(parameters).SetAttribute("tag", DataTypes, "TIC-4711");
                Assert.True(dtm.SetParameters("FDT", parameters.OuterXml));

                // the kernel saves the project: the container's project (the DTM's data) and the node's item
                env.Database.Raise(d => d.BeforeSaveEvent += null, new QuaneVelEventBaseArgs());
                var nodeint = (IQuaneVelProjectNodeInt)node;
                IQuaneVelPersistentDataItem item = nodeint.EndGetPersistentData(nodeint.BeginGetPersistentData(true, null, null));

                // a new PWDO loads the project; its DTM is loaded from the stored data
                IQuaneVelDeviceInt reloaded = env.StartDevice();
                var catalogue = new Mock<IQuaneVelCatalogue>();
                catalogue.SetupGet(c => c.Collection).Returns(PwdoEnvironment.ScanCatalogue(reloaded));
                env.Kernel.SetupGet(k => k.Catalogue).Returns(catalogue.Object);
                IQuaneVelProjectNode loaded = reloaded.EndCreateNodeFromBlob(reloaded.BeginCreateNodeFromBlob(null, item, null, null));
                nodes[loaded.Id] = loaded;
                env.Database.Raise(d => d.UpdatedEvent += null, new QuaneVelEventActionProjectArgs("1", true, null, "Project"));

                Assert.Equal("TIC-4711", Device(Parameters((IDtmParameter)DtmOf(loaded))).GetAttribute("tag", DataTypes));
                RegAsm.Registration.Unregister(typeof(RalveZo.Dtm.RalveZo).Assembly);
                RegAsm.Registration.Unregister(typeof(PnpbDtm.Dtm.Dtm).Assembly);
                RegAsm.Registration.Unregister(typeof(PnioComm.Dtm.Dtm).Assembly);
            }
        }
    }
}
