using System;
using System.Collections.Generic;
using System.Linq;
using Moq;
using PWID.EventArgs;
using PWID.Interfaces;
using PWID.Intern.Interfaces;
using Xunit;

namespace WELMELOR.Tests
{
    public class ProjectNodeTests
    {
        // A device added from the catalogue gets a DTM instance in the container's project (and
        // the catalogue entry its last-added date); what
        // the user set (its tag) is saved with the project and found back when the project is
        // loaded into a new PWDO: the node from its stored item, the DTM instance from the
        // container's stored project.
        [Fact]
        public void NodeFromCatalogueKeepsItsDataOverSaveAndReload()
        {
            Guid clsid = Guid.NewGuid();
            var nodes = new Dictionary<string, IQuaneVelProjectNode>();
            using (var env = new PwdoEnvironment(false))
            {
                try
                {
                    PwdoEnvironment.RegisterFdt12Dtm(clsid, "Test.NodeDtm", "Node DTM");
                    var project = new Mock<IQuaneVelProject>();
                    project.Setup(p => p.GetProjectNode(It.IsAny<string>())).Returns((string id) => nodes.TryGetValue(id, out var n) ? n : null);
                    env.Kernel.SetupGet(k => k.Project).Returns(project.Object);

                    IQuaneVelDeviceInt device = env.StartDevice();
                    IQuaneVelCatalogueNode catnode = Assert.Single(PwdoEnvironment.ScanCatalogue(device));
                    IQuaneVelProjectNode node = device.EndCreateNode(device.BeginCreateNode(null, catnode, false, null, null));
                    Assert.NotNull(node);
                    Assert.Same(catnode, node.CatalogueObject);
                    Assert.Equal("Node DTM", node.Caption);
                    Assert.Equal(DateTime.Today, ((IQuaneVelCatalogueNode2)catnode).LastAdded?.Date);
                    Assert.True(node.EndSetTagname(node.BeginSetTagname("1", "TIC-101", null, null)));

                    // The kernel saves the project: the container's project and each node's item.
                    env.Database.Raise(d => d.BeforeSaveEvent += null, new QuaneVelEventBaseArgs());
                    var nodeint = (IQuaneVelProjectNodeInt)node;
                    IQuaneVelPersistentDataItem item = nodeint.EndGetPersistentData(nodeint.BeginGetPersistentData(true, null, null));
                    Assert.Equal(node.Id, item.Name);

                    // A new PWDO loads the project.
                    IQuaneVelDeviceInt reloaded = env.StartDevice();
                    var catalogue = new Mock<IQuaneVelCatalogue>();
                    catalogue.SetupGet(c => c.Collection).Returns(PwdoEnvironment.ScanCatalogue(reloaded));
                    env.Kernel.SetupGet(k => k.Catalogue).Returns(catalogue.Object);
                    IQuaneVelProjectNode loaded = reloaded.EndCreateNodeFromBlob(reloaded.BeginCreateNodeFromBlob(null, item, null, null));
                    Assert.Equal(node.Id, loaded.Id);
                    Assert.Equal("TIC-101", loaded.Tagname);
                    Assert.False(loaded.Loaded);
                    nodes[loaded.Id] = loaded;
                    env.Database.Raise(d => d.UpdatedEvent += null, new QuaneVelEventActionProjectArgs("1", true, null, "Project"));
                    Assert.True(loaded.Loaded);
                }
                finally
                {
                    PwdoEnvironment.UnregisterFdt12Dtm(clsid);
                }
            }
        }
    }
}
