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
        private const string DataTypes = "x-schema:FDTDataTypesSchema.xml";

        /// <summary>The catalogue's entry of the DTM with the ProgId, by the name the catalogue dialog lists.</summary>
        private static string Entry(string progid)
        {
            return modGlobalVariables.SOLRIREL.Catalogue.Collection.First(c => c.ProgId == progid).Name;
        }

        /// <summary>The DTM's own FDT parameter document (its device element), through the node's DTM object.</summary>
        private static XmlElement DtmDevice(IQuaneVelProjectNode node, out IDtmParameter dtm)
        {
            dtm = (IDtmParameter)node.EndGetObjectPointer(node.BeginGetObjectPointer("1", null, null));
            XmlDocument parameters = new XmlDocument();
            parameters.LoadXml(dtm.GetParameters("FDT"));
            return (XmlElement)parameters.SelectSingleNode("//*[local-name()='DtmDevice']");
        }

        private static string Hash(string file)
        {
            using (MD5 md5 = MD5.Create())
            {
                return Convert.ToBase64String(md5.ComputeHash(File.ReadAllBytes(file)));
            }
        }

        [Fact]
        public void DeviceWithoutChannels_AtTheTop_GivesANode_AndTheFrameGoesOn()
        {
            Installation.RunSta(() =>
            {
                Devices.Register("RalveZo.Dtm");
                ProjectTests.Run("", (application, mainWindow) =>
                {
                    Assert.True(Installation.CloseMessageBoxes(() => mainWindow.NewProject(), DialogResult.No));
                    IQuaneVelProjectNode node = Devices.Add(mainWindow, null, Entry("DTM_RALVEZO.DTMMain"));
                    Assert.NotNull(node);
                    Assert.Empty(node.Children);
                    mainWindow.RefreshViews();
                    Assert.Equal(node.Tagname, mainWindow.ProjectTree.Nodes.Cast<TreeNode>().Single().Text);
                });
            });
        }

        [Fact]
        public void ChangedParameter_Save_End_Reopen_BringsDeviceAndValueBack_AndLeavingKeepsTheFile()
        {
            Installation.RunSta(() =>
            {
                Devices.Register("Zenlavex.Hosts.Dtm");
                string file = Path.Combine(Path.GetTempPath(), "QuaneVel.Tests." + Guid.NewGuid().ToString("N") + ".PW6");
                string id = null, saved = null;
                try
                {
                    ProjectTests.Run("", (application, mainWindow) =>
                    {
                        Assert.True(Installation.CloseMessageBoxes(() => mainWindow.NewProject(), DialogResult.No));
                        IQuaneVelProjectNode node = Devices.Add(mainWindow, null, Entry("DTM_HD2_GTR_4PA.DTMMain"));
                        id = node.Id;
                        IDtmParameter dtm;
                        XmlElement device = DtmDevice(node, out dtm);
                        device.SetAttribute("tag", DataTypes, "PIC-0815");
                        Assert.True(dtm.SetParameters("FDT", device.OwnerDocument.OuterXml));
                        Assert.True(Installation.CloseMessageBoxes(() => mainWindow.SaveProject(file)), "save: " + string.Join(" | ", Installation.Messages));
                        saved = Hash(file);
                    });
                    // the program ended without another save
                    Assert.Equal(saved, Hash(file));
                    ProjectTests.Run("/PROJECT=" + file, (application, mainWindow) =>
                    {
                        IQuaneVelProjectNode node = null;
                        ProjectTests.WaitFor(() => (node = application.SOLRIREL.Project.GetProjectNode(id)) != null && node.Loaded);
                        Assert.NotNull(node);
                        IDtmParameter dtm;
                        Assert.Equal("PIC-0815", DtmDevice(node, out dtm).GetAttribute("tag", DataTypes));
                    });
                }
                finally
                {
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
                    Assert.True(Installation.CloseMessageBoxes(() => mainWindow.NewProject(), DialogResult.No));
                    IQuaneVelProjectNode node = Devices.Add(mainWindow, null, Entry("ValmeRen.Dtm"));
                    IQuaneVelProjectNode child = Devices.Add(mainWindow, node.Children.Single(), Entry("PF_HD2GTR4PA_PN.Dtm"));
                    Assert.True(node.EndSetChildAddress(node.BeginSetChildAddress(child.Id, "127.0.84.1", null, null)));
                    Assert.Equal("127.0.84.1", child.Address);
                    Assert.False(node.EndSetChildAddress(node.BeginSetChildAddress("{00000000-0000-0000-0000-000000000000}", "127.0.84.2", null, null)));
                });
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
                    Assert.True(Installation.CloseMessageBoxes(() => mainWindow.NewProject(), DialogResult.No));
                    IQuaneVelProjectNode node = Devices.Add(mainWindow, null, Entry("ValmeRen.Dtm"));
                    IQuaneVelProjectNode channel = Assert.Single(node.Children);
                    mainWindow.RefreshViews();
                    TreeNode shown = mainWindow.ProjectTree.Nodes.Cast<TreeNode>().Single().Nodes.Cast<TreeNode>().Single();
                    Assert.NotEqual("", shown.Text);
                    Assert.Equal(channel.DeviceName, shown.Text);
                });
            });
        }
    }
}
