/*
 * Drives the project database through its Begin/End pairs against the mocked kernel of
 * ProjectKernel. It checks saving, resetting, reopening, templates, adding and removing persistent
 * objects, and the import of old PW4 projects. xUnit creates a new instance per test, so each test
 * starts from an initialised database, a fresh kernel and its own temporary folder. Every load has
 * two steps: BeginLoadData or BeginLoadTemplate reads the file, and only the start action that
 * follows makes the kernel mocks create nodes, which they record in Created.
 */
using System;
using System.IO;
using System.Linq;
using PWID.EventArgs;
using PWID.Exceptions;
using PWID.Interfaces;
using PWID.Intern.Interfaces;
using Xunit;

namespace PWDB.Tests
{
    /// <summary>
    /// The project database as the kernel drives it: initialise, add persistent objects, save,
    /// reset, load a project or template (BeginLoadData/BeginLoadTemplate, then the load action).
    /// </summary>
    public class PWDBTests
    {
        private readonly ProjectKernel m_Kernel = new ProjectKernel();
        private readonly clsPWDB m_PWDB = new clsPWDB();
        /// <summary>
        /// Name from the last updated event, null until the database raises one; it shows which
        /// file name the open project carries.
        /// </summary>
        private string m_UpdatedName;

        public PWDBTests()
        {
            IQuaneVelDatabaseInt db = m_PWDB;
            // Initialisation must succeed before any other call; no callback or state is passed,
            // and End returns the result of its Begin.
            Assert.True(db.EndInitialise(db.BeginInitialise(m_Kernel.Kernel.Object, null, null)));
            m_PWDB.UpdatedEvent += (s, e) => m_UpdatedName = e.Name;
        }

        private IQuaneVelDatabase Db => m_PWDB;

        private IQuaneVelDatabaseInt DbInt => m_PWDB;

        private IQuaneVelPersistentDataItem Add(IQuaneVelDescriptor descriptor, IQuaneVelDescriptor parent = null)
        {
            // Adds the descriptor's persistent object below an already added parent, or at top
            // level when parent is null, and returns its data item.
            return Db.EndAddPersistentObject(Db.BeginAddPersistentObject(descriptor, parent, null, null));
        }

        /// <summary>
        /// The device object's data and a project with a device below a device and a plant node.
        /// </summary>
        private IQuaneVelPersistentDataItem BuildProject()
        {
            IQuaneVelPersistentDataItem device = Add(m_Kernel.Device);
            // The device's own data: a DTMTable item holding DTM_1 with three bytes.
            device.AddItem("DTMTable", null).AddItem("DTM_1", new byte[] { 1, 2, 3 });
            IQuaneVelProjectNode top = m_Kernel.AddProjectNode("node-1");
            IQuaneVelProjectNode child = m_Kernel.AddProjectNode("node-2", top);
            // a top project node hangs below its device object, as the PW4 import puts it
            IQuaneVelPersistentDataItem topData = Add(top, m_Kernel.Device);
            topData.Value = "NODE";
            topData.AddItem("ProgId", "Vendor.Dtm.1");
            Add(child, top).Value = "CHANNEL";
            // A plant node, whose data the load hands to the kernel's plant creation rather than
            // to the device object.
            Add(m_Kernel.AddPlantNode("plant-1"));
            return device;
        }

        private bool Save(string file) => DbInt.EndSaveData(DbInt.BeginSaveData(file, null, null));

        private void Reset()
        {
            // An empty name resets to a project without a file name; the kernel's node lists live
            // in the mock and are cleared separately.
            Assert.True(DbInt.EndResetData(DbInt.BeginResetData("", null, null)));
            m_Kernel.ClearNodes();
        }

        private bool Open(string file)
        {
            Assert.True(DbInt.EndLoadData(DbInt.BeginLoadData(file, null, null)));
            IQuaneVelAsyncActionProvider action = m_PWDB;
            // The load only reads the file; the start action creates the nodes, and its result is
            // returned.
            return action.EndStartAction(action.BeginStartAction(null, null));
        }

        /// <summary>
        /// The nodes the load created, parents first, and the data they were created from.
        /// </summary>
        private void AssertProjectLoaded()
        {
            // Each entry is name:parent id, with an empty part for no parent. node-1 comes back at
            // top level although it was added below the device object, node-2 comes back under
            // node-1, and plant-1 at top level, parents before children.
            Assert.Equal(new[] { "node-1:", "node-2:node-1", "plant-1:" }, m_Kernel.Created.Select(c => c.Item1.Name + ":" + c.Item2));
            IQuaneVelPersistentDataItem top = m_Kernel.Created[0].Item1;
            Assert.Equal("NODE", top.Value);
            Assert.Equal("Vendor.Dtm.1", top.GetItem("ProgId").Value);
            Assert.Equal("CHANNEL", m_Kernel.Created[1].Item1.Value);
        }

        [Fact]
        public void SavedProjectOpensWithItsNodesAndData()
        {
            IQuaneVelPersistentDataItem device = BuildProject();
            string file = m_Kernel.File("plant.PW6");
            Assert.True(Save(file));

            Reset();
            // The reset empties the device's data item in place, so the later checks show the load
            // refilling that same object.
            Assert.Empty(device.Items);
            Assert.True(Open(file));

            Assert.Equal(file, m_UpdatedName);
            AssertProjectLoaded();
            // the device object's own item is the same object, filled from the file
            Assert.Equal(new byte[] { 1, 2, 3 }, device.GetItem("DTMTable").GetItem("DTM_1").Value);
        }

        [Fact]
        public void SaveOverTheOpenProjectAndSaveAsKeepTheLatestData()
        {
            IQuaneVelPersistentDataItem device = BuildProject();
            string file = m_Kernel.File("plant.PW6");
            Assert.True(Save(file));
            Reset();
            Assert.True(Open(file));

            // save again into the open file, then under another name
            device.AddItem("TopologyTable", "changed");
            Assert.True(Save(file));
            string copy = m_Kernel.File("copy.PW6");
            // The copy is written from the same open data, so both files hold the change.
            Assert.True(Save(copy));

            foreach (string name in new[] { file, copy })
            {
                Reset();
                Assert.True(Open(name));
                AssertProjectLoaded();
                Assert.Equal("changed", device.GetItem("TopologyTable").Value);
                Assert.Equal(new byte[] { 1, 2, 3 }, device.GetItem("DTMTable").GetItem("DTM_1").Value);
            }
        }

        [Fact]
        public void NewProjectFromTemplateHasItsNodesButNoFileName()
        {
            BuildProject();
            string template = m_Kernel.File("line.TP6");
            Assert.True(DbInt.EndSaveTemplate(DbInt.BeginSaveTemplate(template, null, null)));
            Reset();

            Assert.True(DbInt.EndLoadTemplate(DbInt.BeginLoadTemplate(template, null, null)));
            IQuaneVelAsyncActionProvider action = m_PWDB;
            Assert.True(action.EndStartAction(action.BeginStartAction(null, null)));

            AssertProjectLoaded();
            // a later save without a name does not overwrite the template
            Assert.Equal("", m_UpdatedName);
        }

        [Fact]
        public void ResetEmptiesThePersistentData()
        {
            IQuaneVelPersistentDataItem device = BuildProject();
            Assert.True(Save(m_Kernel.File("plant.PW6")));

            // A reset under a name reports that name and clears the device item's children, value
            // and changed flag.
            Assert.True(DbInt.EndResetData(DbInt.BeginResetData("new", null, null)));

            Assert.Equal("new", m_UpdatedName);
            Assert.Empty(device.Items);
            Assert.Null(device.Value);
            Assert.False(device.Changed);
        }

        [Fact]
        public void PersistentObjectsAreAddedOnceAndRemovedFromTheOpenProject()
        {
            IQuaneVelPersistentDataItem device = BuildProject();
            // Adding the device a second time returns the item already registered.
            Assert.Same(device, Add(m_Kernel.Device));

            // a parent that was never added is refused
            IQuaneVelProjectNode unknown = m_Kernel.AddProjectNode("unknown");
            // The unknown node is registered with the kernel but was never added to the database,
            // so it cannot be a parent.
            Assert.Throws<QuaneVelException>(() => Add(m_Kernel.AddProjectNode("node-3", unknown), unknown));

            string file = m_Kernel.File("plant.PW6");
            Assert.True(Save(file));
            Reset();
            Assert.True(Open(file));

            // removing the device object takes its data out of the open project; the file keeps it until a save
            Assert.True(Db.EndRemovePersistentObject(Db.BeginRemovePersistentObject(m_Kernel.Device, null, null)));
            // A second removal of the same object reports false.
            Assert.False(Db.EndRemovePersistentObject(Db.BeginRemovePersistentObject(m_Kernel.Device, null, null)));
            // the device object registers again (as at its next start) and finds its data in the file
            IQuaneVelPersistentDataItem again = Add(m_Kernel.Device);
            // After the removal, the device gets a new data item instead of the old one.
            Assert.NotSame(device, again);
            Reset();
            Assert.True(Open(file));
            // The reopened file still holds node-1, node-2 and plant-1, and the new item is filled
            // with the device's data.
            Assert.Equal(3, m_Kernel.Created.Count);
            Assert.NotNull(again.GetItem("DTMTable"));
        }

        private static string PW4Node(string id, string parent, string caption, string nodetype)
        {
            // The inner PWData XML is escaped so it can stand inside the Data attribute, with
            // quotes, angle brackets and ampersands turned into entities.
            string data = System.Security.SecurityElement.Escape("<PWData Type=\"PW4\" Version=\"1\"><Data Name=\"NodeType\">" + nodetype + "</Data></PWData>");
            return "<ProjectNode NodeId=\"" + id + "\" NodeTypeId=\"7\" ParentNode=\"" + parent + "\" NodeCaption=\"" + caption + "\"><NodeData Data=\"" + data + "\"/></ProjectNode>";
        }

        [Fact]
        public void OldPW4ProjectIsImportedThroughTheDeviceObject()
        {
            Add(m_Kernel.Device);
            // a device with a channel, and a second device on that channel
            string file = m_Kernel.File("old.PW4");
            File.WriteAllText(file, "<QuaneVelProject><QuaneVel Version=\"3\" CreatorId=\"{6F92D6C2-94CF-4fd9-A51C-2C99219CE706}\"/><ProjectNodes>" +
                                    PW4Node("{AB-CD}", "{CB6A241B-5376-4394-A6E3-EA0CEB7A5223}", "Gateway", "NODE") +
                                    PW4Node("CH1", "{AB-CD}", "Channel 1", "CHANNEL") +
                                    PW4Node("{EF}", "CH1", "Device", "NODE") +
                                    "</ProjectNodes></QuaneVelProject>");

            Assert.True(Open(file));

            // Each call reads item name|id|parent id|parent DTM id|channel|children. Braced ids
            // arrive in lower case without braces, while CH1 keeps its form. The gateway lists ef,
            // the device on its channel, as its child. CH1 gets the gateway's caption as channel,
            // and ef gets Channel 1 with ab-cd as parent DTM. A last call with no item lists ab-cd
            // as the only top node.
            Assert.Equal(new[] { "ab-cd|ab-cd||||ef", "CH1|CH1|ab-cd||Gateway|", "ef|ef|CH1|ab-cd|Channel 1|", "|||||ab-cd" }, m_Kernel.PW4Calls);
            // Nodes are then created from the imported items, parents first.
            Assert.Equal(new[] { "ab-cd:", "CH1:ab-cd", "ef:CH1" }, m_Kernel.Created.Select(c => c.Item1.Name + ":" + c.Item2));
            // an imported project is saved under a new name
            Assert.Equal("", m_UpdatedName);
        }

        [Fact]
        public void OldPW4ProjectWithChildrenBeforeTheirParentsIsImported()
        {
            Add(m_Kernel.Device);
            string file = m_Kernel.File("old.PW4");
            File.WriteAllText(file, "<QuaneVelProject><QuaneVel Version=\"3\" CreatorId=\"{6F92D6C2-94CF-4fd9-A51C-2C99219CE706}\"/><ProjectNodes>" +
                                    PW4Node("{EF}", "CH1", "Device", "NODE") +
                                    PW4Node("CH1", "{AB-CD}", "Channel 1", "CHANNEL") +
                                    PW4Node("{AB-CD}", "{CB6A241B-5376-4394-A6E3-EA0CEB7A5223}", "Gateway", "NODE") +
                                    "</ProjectNodes></QuaneVelProject>");

            Assert.True(Open(file));

            // The file lists the device before its channel and the channel before the gateway, yet
            // the nodes are still created parents first.
            Assert.Equal(new[] { "ab-cd:", "CH1:ab-cd", "ef:CH1" }, m_Kernel.Created.Select(c => c.Item1.Name + ":" + c.Item2));
        }

        [Fact]
        public void MissingOrForeignFileFailsTheLoad()
        {
            BuildProject();
            string foreign = m_Kernel.File("notes.PW6");
            File.WriteAllText(foreign, "not a project");

            // A missing file throws from the load itself, while content that is not a project
            // throws a user-message exception; neither creates a node.
            Assert.Throws<FileNotFoundException>(() => Open(m_Kernel.File("missing.PW6")));
            Assert.Throws<QuaneVelExceptionUserMessage>(() => Open(foreign));
            Assert.Empty(m_Kernel.Created);
        }
    }
}
