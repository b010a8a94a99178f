/*
 * Drives devices in the project through the running main window: each test runs on an STA thread
 * via Installation.RunSta, registers the DTM assemblies it needs, starts the program with
 * ProjectTests.Run and then acts as a user would, through Devices.Add, node menus and save.
 * AddGateway builds the tree most tests share, PnioComm at the top of a new project with a gateway
 * under its channel. DtmDevice reaches a node's DTM through the node's object pointer and returns
 * the device element of its FDT parameters. The save test runs the program twice on one temporary
 * file, with the id and file hash carried between the runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml;
using Jigfdt.Fdt100;
using PWID.Interfaces;
using Xunit;

namespace QuaneVel.Tests
{
    /// <summary>
    /// Devices in the project through the main window as the program creates it: a device without
    /// channels, a device's changed parameter over save, end and /PROJECT reopen, channel names.
    /// </summary>
    public class DeviceProjectTests
    {
        /// <summary>
        /// Namespace of the tag attribute on the DtmDevice element; setting and reading use the
        /// same one, so the written tag is the one read back.
        /// </summary>
        private const string DataTypes = "x-schema:FDTDataTypesSchema.xml";

        /// <summary>The DTM's own FDT parameter document (its device element), through the node's DTM object.</summary>
        private static XmlElement DtmDevice(IQuaneVelProjectNode node, out IDtmParameter dtm)
        {
            // The Begin/End pair is completed at once, so this waits for the pointer; the cast
            // throws if the node's object is no IDtmParameter.
            dtm = (IDtmParameter)node.EndGetObjectPointer(node.BeginGetObjectPointer("1", null, null));
            XmlDocument parameters = new XmlDocument();
            parameters.LoadXml(dtm.GetParameters("FDT"));
            // local-name() matches the element whatever prefix the DTM's document gives it; no
            // match yields null.
            return (XmlElement)parameters.SelectSingleNode("//*[local-name()='DtmDevice']");
        }

        private static string Hash(string file)
        {
            using (MD5 md5 = MD5.Create())
            {
                // MD5 here only compares file contents before and after the program ends; Base64
                // makes the two results comparable as strings.
                return Convert.ToBase64String(md5.ComputeHash(File.ReadAllBytes(file)));
            }
        }

        /// <summary>A new project with PnioComm at the top and a PnpbDtm gateway under its channel.</summary>
        private static IQuaneVelProjectNode AddGateway(frmMain mainWindow, out IQuaneVelProjectNode pniocomm)
        {
            // NewProject's message boxes are answered No, and the call must report success.
            Assert.True(Installation.CloseMessageBoxes(() => mainWindow.NewProject(), DialogResult.No));
            pniocomm = Devices.Add(mainWindow, null, "PNIO CommDTM");
            // Single() expects PnioComm to have exactly one child, its channel, by now, and throws
            // otherwise.
            return Devices.Add(mainWindow, pniocomm.Children.Single(), "HD2-GTR-4PA.PN");
        }

        [Fact]
        public void DeviceWithoutChannels_GivesANode_AndTheFrameGoesOn()
        {
            Installation.RunSta(() =>
            {
                Devices.Register("PnioComm.Dtm", "PnpbDtm.Dtm", "RalveZo.Dtm");
                ProjectTests.Run("", (application, mainWindow) =>
                {
                    IQuaneVelProjectNode pniocomm;
                    IQuaneVelProjectNode gateway = AddGateway(mainWindow, out pniocomm);
                    // The PA device goes under the gateway's first child, one of its segment
                    // channels.
                    IQuaneVelProjectNode node = Devices.Add(mainWindow, gateway.Children.First(), "D0-TI-Ex8.PA");
                    Assert.NotNull(node);
                    // This device's DTM gives it no channels, so the node has no children.
                    Assert.Empty(node.Children);
                    mainWindow.RefreshViews();
                    // Find searches every tree level by key; the redrawn tree must hold a node
                    // with the node's Id that shows its tag name.
                    Assert.Contains(mainWindow.ProjectTree.Nodes.Find(node.Id, true), n => n.Text == node.Tagname);
                }, answer: DialogResult.Yes);
            });
        }

        // Delete from RalveZo's node menu takes the node out of its channel's children, from which
        // the main window draws the tree; the Device menu then acts on no node (the tree's selection
        // follows a redrawn node while it is in the project).
        [Fact]
        public void DeletedDevice_LeavesItsChannel_AndTheTree()
        {
            Installation.RunSta(() =>
            {
                Devices.Register("PnioComm.Dtm", "PnpbDtm.Dtm", "RalveZo.Dtm");
                ProjectTests.Run("", (application, mainWindow) =>
                {
                    IQuaneVelProjectNode pniocomm;
                    IQuaneVelProjectNode channel = AddGateway(mainWindow, out pniocomm).Children.First();
                    IQuaneVelProjectNode node = Devices.Add(mainWindow, channel, "D0-TI-Ex8.PA");
                    string id = node.Id;
                    ToolStripMenuItem device = mainWindow.MainMenuStrip.Items.OfType<ToolStripMenuItem>().First(i => i.Text == "Device");
                    // Refreshes the views and opens and closes the Device drop-down before reading
                    // its item texts, so they reflect the current selection.
                    Func<string[]> deviceMenu = () => { mainWindow.RefreshViews(); device.ShowDropDown(); device.HideDropDown(); return device.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray(); };
                    mainWindow.RefreshViews();
                    // Selecting the device's tree node makes the Device menu act on it, so Delete
                    // is offered.
                    mainWindow.ProjectTree.SelectedNode = mainWindow.ProjectTree.Nodes.Find(id, true).Single();
                    Assert.Contains("Delete", deviceMenu());
                    bool removed = false;
                    // |= keeps removed true once this node's event came, whatever events for other
                    // nodes follow.
                    application.SOLRIREL.Project.RemoveProjectNodeEvent += (s, e) => removed |= e.ProjectNode == node;
                    ContextMenuStrip menu = new ContextMenuStrip();
                    mainWindow.FillNodeMenu(menu.Items, node);
                    // The confirmation is answered Yes, and the click waits until the removal
                    // event arrives.
                    Installation.CloseMessageBoxes(() => { menu.Items.Cast<ToolStripItem>().First(i => i.Text == "Delete").PerformClick(); ProjectTests.WaitFor(() => removed); return true; }, DialogResult.Yes);
                    Assert.True(removed);
                    Assert.Empty(channel.Children);
                    // With its node gone, the selection follows no node, so only adding is
                    // offered.
                    Assert.Equal(new[] { "Add device..." }, deviceMenu());
                    Assert.Empty(mainWindow.ProjectTree.Nodes.Find(id, true));
                }, answer: DialogResult.Yes);
            });
        }

        // Removing the channel of a device at the project's top takes the channel only, as below a
        // channel: the device is no protocol converter.
        [Fact]
        public void RemovedChannel_OfATopDevice_KeepsTheDevice()
        {
            // No extra DTMs and no entry: the job gets PnioComm's own node.
            DtmOnlineTests.Run(new string[0], null, null, null, (mainWindow, pniocomm) =>
            {
                IQuaneVelProject project = modGlobalVariables.SOLRIREL.Project;
                string channel = Devices.Channel(pniocomm).Id;
                bool done = false;
                // The callback flags the end of the asynchronous removal; WaitFor polls for it.
                project.BeginRemoveProjectNode("1", channel, ar => done = true);
                ProjectTests.WaitFor(() => done);
                Assert.Null(project.GetProjectNode(channel));
                Assert.NotNull(project.GetProjectNode(pniocomm.Id));
            });
        }

        [Fact]
        public void ChangedParameter_Save_End_Reopen_BringsDeviceAndValueBack_AndLeavingKeepsTheFile()
        {
            Installation.RunSta(() =>
            {
                Devices.Register("PnioComm.Dtm", "PnpbDtm.Dtm");
                // A unique name per run ("N" gives the GUID's 32 hex digits without hyphens) keeps
                // runs from sharing a file.
                string file = Path.Combine(Path.GetTempPath(), "QuaneVel.Tests." + Guid.NewGuid().ToString("N") + ".PW6");
                string id = null, saved = null;
                try
                {
                    ProjectTests.Run("", (application, mainWindow) =>
                    {
                        IQuaneVelProjectNode pniocomm;
                        IQuaneVelProjectNode node = AddGateway(mainWindow, out pniocomm);
                        id = node.Id;
                        IDtmParameter dtm;
                        XmlElement device = DtmDevice(node, out dtm);
                        // The changed tag is written straight into the DTM's parameters, as its
                        // offline screen would.
                        device.SetAttribute("tag", DataTypes, "PIC-0815");
                        Assert.True(dtm.SetParameters("FDT", device.OwnerDocument.OuterXml));
                        Assert.True(Installation.CloseMessageBoxes(() => mainWindow.SaveProject(file)), "save: " + string.Join(" | ", Installation.Messages));
                        // Hash taken right after the save, to compare with the file once the
                        // program has ended.
                        saved = Hash(file);
                    }, answer: DialogResult.Yes);
                    // the program ended without another save
                    Assert.Equal(saved, Hash(file));
                    // The second start opens the saved file from the command line; the project
                    // loads asynchronously.
                    ProjectTests.Run("/PROJECT=" + file, (application, mainWindow) =>
                    {
                        IQuaneVelProjectNode node = null;
                        // Waits until the node with the saved id exists and is loaded before its
                        // DTM is read.
                        ProjectTests.WaitFor(() => (node = application.SOLRIREL.Project.GetProjectNode(id)) != null && node.Loaded);
                        Assert.NotNull(node);
                        IDtmParameter dtm;
                        Assert.Equal("PIC-0815", DtmDevice(node, out dtm).GetAttribute("tag", DataTypes));
                    });
                }
                finally
                {
                    // Runs even when an assertion fails, so no temporary project is left behind.
                    File.Delete(file);
                }
            });
        }

        [Fact]
        public void ChildAddress_ReachesTheChild_AndAnUnknownChildAnswersFalse()
        {
            Installation.RunSta(() =>
            {
                Devices.Register("PnioComm.Dtm", "PnpbDtm.Dtm");
                ProjectTests.Run("", (application, mainWindow) =>
                {
                    IQuaneVelProjectNode node;
                    IQuaneVelProjectNode child = AddGateway(mainWindow, out node);
                    // PnioComm sets its child's address by the child's id; the child's Address
                    // then shows it.
                    Assert.True(node.EndSetChildAddress(node.BeginSetChildAddress(child.Id, "127.0.84.1", null, null)));
                    Assert.Equal("127.0.84.1", child.Address);
                    // For an id that names no child of the node, End returns false rather than
                    // throwing.
                    Assert.False(node.EndSetChildAddress(node.BeginSetChildAddress("{00000000-0000-0000-0000-000000000000}", "127.0.84.2", null, null)));
                }, answer: DialogResult.Yes);
            });
        }

        [Fact]
        public void ChannelNodes_ShowTheirNames()
        {
            Installation.RunSta(() =>
            {
                Devices.Register("PnioComm.Dtm");
                ProjectTests.Run("", (application, mainWindow) =>
                {
                    // Starts from a new project so the tree holds PnioComm alone.
                    Assert.True(Installation.CloseMessageBoxes(() => mainWindow.NewProject(), DialogResult.No));
                    IQuaneVelProjectNode node = Devices.Add(mainWindow, null, "PNIO CommDTM");
                    IQuaneVelProjectNode channel = Assert.Single(node.Children);
                    mainWindow.RefreshViews();
                    // Asserts one root with one child: PnioComm and its single channel.
                    TreeNode shown = mainWindow.ProjectTree.Nodes.Cast<TreeNode>().Single().Nodes.Cast<TreeNode>().Single();
                    Assert.NotEqual("", shown.Text);
                    // The channel's tree text is its DeviceName, and the line before rules out an
                    // empty one.
                    Assert.Equal(channel.DeviceName, shown.Text);
                }, answer: DialogResult.Yes);
            });
        }
    }
}
