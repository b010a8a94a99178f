/*
 * Loads the diagnosis-state add-in through AddinHost, builds a small project of mocked nodes, and
 * checks that Manager builds its tree from the parentless device DTM nodes, collects protocols,
 * and reacts to an update event raised on the kernel's diagnosis mock. The project mock reads
 * m_Nodes and m_Children lazily, so nodes added after the constructor are still seen. AddNode must
 * be called for a parent before its children, because it looks the parent up in both collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Addins.Tests;
using Moq;
using PWDiagnosisDeviceStateManager;
using PWDiagnosisDeviceStateManager.BusinessObjects;
using PWID.Classes;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using Xunit;

namespace TopologyScanAddins.Tests
{
    /// <summary>
    /// The diagnosis-state add-in (034) as the frame loads it: its manager builds the tree of the
    /// project's device DTM nodes and follows the kernel's diagnosis updates of a node.
    /// </summary>
    public class DiagnosisStateTests
    {
        private const string CADDINID = "{90466ff6-06fc-4594-a9f2-7031560e49a3}";

        private readonly AddinHost m_Host = new AddinHost();
        private readonly Mock<IQuaneVelProject> m_Project = new Mock<IQuaneVelProject>();
        private readonly Mock<IQuaneVelDiagnosis> m_Diagnosis = new Mock<IQuaneVelDiagnosis>();
        private readonly List<IQuaneVelProjectNode> m_Nodes = new List<IQuaneVelProjectNode>();

        public DiagnosisStateTests()
        {
            // The lambda form of Returns is evaluated on every call, so Collection reflects nodes
            // added later by AddNode.
            m_Project.Setup(p => p.Collection).Returns(() => m_Nodes.AsReadOnly());
            // Looks a node up by Id in the current list; an unknown id yields null.
            m_Project.Setup(p => p.GetProjectNode(It.IsAny<string>())).Returns((string id) => m_Nodes.FirstOrDefault(n => n.Id == id));
            m_Host.Kernel.Setup(k => k.Project).Returns(m_Project.Object);
            m_Host.Kernel.Setup(k => k.Diagnosis).Returns(m_Diagnosis.Object);
        }

        /// <summary>
        /// Child lists keyed by node id. AddNode fills them, and each node's Children setup reads
        /// its own list.
        /// </summary>
        private readonly Dictionary<string, List<IQuaneVelProjectNode>> m_Children = new Dictionary<string, List<IQuaneVelProjectNode>>();

        /// <summary>
        /// Each protocol uses its id as its name as well.
        /// </summary>
        private static IQuaneVelCatalogueNode Catalogue(string[] required, string[] supported)
        {
            Mock<IQuaneVelCatalogueNode> cat = new Mock<IQuaneVelCatalogueNode>();
            cat.Setup(c => c.RequiredProtocols).Returns(required.Select(id => new QuaneVelProtocol(id, id)).ToList().AsReadOnly());
            cat.Setup(c => c.SupportedProtocols).Returns(supported.Select(id => new QuaneVelProtocol(id, id)).ToList().AsReadOnly());
            return cat.Object;
        }

        private Mock<IQuaneVelProjectNodeDiagnosis> AddNode(string id, QuaneVelEnumProjectNodeTyp typ, string parentid, IQuaneVelCatalogueNode catalogue)
        {
            Mock<IQuaneVelProjectNode> node = new Mock<IQuaneVelProjectNode>();
            // As adds the diagnosis interface to the same mocked object, so the node can later be
            // cast to IQuaneVelProjectNodeDiagnosis and its State setup changed through the
            // returned mock.
            Mock<IQuaneVelProjectNodeDiagnosis> diag = node.As<IQuaneVelProjectNodeDiagnosis>();
            // The assignment replaces any earlier list for the same id, so adding a duplicate id
            // would cut off the earlier node's children.
            List<IQuaneVelProjectNode> children = m_Children[id] = new List<IQuaneVelProjectNode>();
            List<IQuaneVelProjectNode> parents = new List<IQuaneVelProjectNode>();
            if (parentid != null)
            {
                // Single throws if the parent has not been added yet, or if two nodes share its
                // id.
                parents.Add(m_Nodes.Single(n => n.Id == parentid));
                m_Children[parentid].Add(node.Object);
            }
            node.Setup(n => n.Id).Returns(id);
            node.Setup(n => n.NodeTyp).Returns(typ);
            node.Setup(n => n.CatalogueObject).Returns(catalogue);
            // Children is read lazily so children added after this node still appear. Parents,
            // below, is fixed when the node is created.
            node.Setup(n => n.Children).Returns(() => children.AsReadOnly());
            node.Setup(n => n.Parents).Returns(parents.AsReadOnly());
            // Every node starts as DIAGNOSIS_PASSIVE. The test later changes only the device's
            // state.
            diag.Setup(d => d.State).Returns(QuaneVelEnumProjectNodeDiagnosisState.DIAGNOSIS_PASSIVE);
            m_Nodes.Add(node.Object);
            return diag;
        }

        [Fact]
        public void ManagerBuildsTreeOfDeviceDtmsAndFollowsANodesDiagnosisUpdate()
        {
            IQuaneVelAddinKernel addin = m_Host.LoadAddin(CADDINID);
            Assert.IsType<AddinBase>(addin);

            AddNode("GW", QuaneVelEnumProjectNodeTyp.DEVICE_DTM, null, Catalogue(new string[0], new[] { "PROFIBUS", "HART" }));
            // DEV requires PROFIBUS and PROFINET, and its parent GW supports PROFIBUS and HART.
            // The only protocol they share is PROFIBUS, which is the one collected protocol
            // expected below. GW2 supports PROFINET but has no child.
            Mock<IQuaneVelProjectNodeDiagnosis> device = AddNode("DEV", QuaneVelEnumProjectNodeTyp.DEVICE_DTM, "GW", Catalogue(new[] { "PROFIBUS", "PROFINET" }, new string[0]));
            AddNode("GW2", QuaneVelEnumProjectNodeTyp.DEVICE_DTM, null, Catalogue(new string[0], new[] { "PROFINET" }));
            // An ID_CHANNEL node, which the tree assertion below shows is left out of the root's
            // children.
            AddNode("CH", QuaneVelEnumProjectNodeTyp.ID_CHANNEL, null, Catalogue(new string[0], new string[0]));

            Manager manager = new Manager((AddinBase)addin, m_Host.Kernel.Object, null);

            // the tree: the parentless device DTMs under the host, their children below them
            Assert.Equal(new[] { "GW", "GW2" }, manager.RootNode.Children.Select(n => n.ID).OrderBy(s => s).ToArray());
            PWNode gw = manager.RootNode.Children.Single(n => n.ID == "GW");
            PWNode dev = Assert.Single(gw.Children);
            Assert.Equal("DEV", dev.ID);
            Assert.Same(dev, manager.GetNode("DEV"));
            // the protocol filter offers the protocols the devices use on their parents
            Assert.Equal(new[] { "PROFIBUS" }, manager.CollectedProtocols.Cast<QuaneVelProtocol>().Select(p => p.Id).ToArray());

            // a diagnosis update of the device reaches the manager's listener with the node's new state
            List<PWNode> refreshed = new List<PWNode>();
            // Only refreshes flagged as coming from an update are recorded.
            manager.DoRefreshEvent = (n, byUpdate) => { if (byUpdate) refreshed.Add(n); };
            // The node's state is changed before the event is raised, so the node and the event
            // item both report FAILURE when the manager reacts.
            device.Setup(d => d.State).Returns(QuaneVelEnumProjectNodeDiagnosisState.FAILURE);
            m_Diagnosis.Raise(d => d.ProjectNodeDiagnosisUpdateEvent += null, new QuaneVelEventDiagnosisDataItemArgs(
                new QuaneVelDiagnosisDataItem((IQuaneVelProjectNode)device.Object, QuaneVelEnumProjectNodeDiagnosisState.FAILURE, DateTime.Now)));
            // Exactly one refresh is expected, and it is for the device's PWNode.
            Assert.Same(dev, Assert.Single(refreshed));
            Assert.Equal(QuaneVelEnumProjectNodeDiagnosisState.FAILURE, dev.DiagnosisState);
            // The parent keeps its own state; the device's failure is not copied to GW.
            Assert.Equal(QuaneVelEnumProjectNodeDiagnosisState.DIAGNOSIS_PASSIVE, gw.DiagnosisState);

            manager.Dispose();
        }
    }
}
