using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Jigfdt.Fdt100;
using OEMFDTContainer.Runtime;
using PWID.EventArgs;
using PWID.Interfaces;
using Xunit;

namespace QuaneVel.Tests
{
    /// <summary>
    /// A device's online jobs from its node's menu in the main window, as the program creates it:
    /// the upload reaches the DTM, and its end or the DTM's error comes back.
    /// </summary>
    public class DeviceOnlineTests
    {
        /// <summary>Clicks the node's menu entry, answers the questions with Yes and waits for the kernel's event of the job.</summary>
        internal static QuaneVelEventActionProjectNodeArgs RunFromMenu(frmMain mainWindow, IQuaneVelProjectNode node, string entry, bool upload)
        {
            IQuaneVelProject project = modGlobalVariables.SOLRIREL.Project;
            QuaneVelEventActionProjectNodeArgs done = null;
            EventHandler<QuaneVelEventActionProjectNodeArgs> handler = (s, e) => done = e.ProjectNode == node ? e : done;
            EventHandler<QuaneVelEventActionProjectNodeArgs> connect = (s, e) => done = e.ProjectNode == node && !e.Success ? e : done;
            project.ConnectNodeEvent += connect;
            if (upload) project.UploadNodeEvent += handler; else project.DownloadNodeEvent += handler;
            try
            {
                ContextMenuStrip menu = new ContextMenuStrip();
                mainWindow.FillNodeMenu(menu.Items, node);
                Installation.CloseMessageBoxes(() =>
                {
                    menu.Items.Cast<ToolStripItem>().First(i => i.Text == entry).PerformClick();
                    ProjectTests.WaitFor(() => done != null);
                    return true;
                }, DialogResult.Yes);
            }
            finally
            {
                project.ConnectNodeEvent -= connect;
                if (upload) project.UploadNodeEvent -= handler; else project.DownloadNodeEvent -= handler;
            }
            return done;
        }

        /// <summary>The node's DTM (as the container created it) takes a change of its FDT parameters, as its offline screen makes it.</summary>
        internal static IDtmParameter Parameters(IQuaneVelProjectNode node, Action<XmlDocument> change)
        {
            IDTMListItem item = (IDTMListItem)node.GetType().GetProperty("DTMListItem", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(node);
            IDtmParameter dtm = (IDtmParameter)((IFDT12xDTMProxy)item.OpenDTM()).FDTDTM;
            XmlDocument parameters = new XmlDocument();
            parameters.LoadXml(dtm.GetParameters("FDT"));
            change(parameters);
            Assert.True(dtm.SetParameters("FDT", parameters.OuterXml));
            return dtm;
        }

        /// <summary>
        /// With the README's example device file (its copy beside the tests), the gateway under PnioComm's channel set to
        /// the file's gateway-1 and RalveZo to its PA station's bus address 5: Upload from RalveZo's node menu reads the
        /// tag that the file holds (TT-KILN-5), and a changed tag downloads into the station.
        /// </summary>
        [Fact]
        public void RalveZoBehindTheDeviceFilesGateway_UploadsItsTag_AndDownloadsAChangedOne()
        {
            DtmOnlineTests.RunUnderGateway("RalveZo.Dtm", "D0-TI-Ex8.PA", "5", (mainWindow, node, ralvezo) =>
            {
                DtmOnlineTests.Succeeds(mainWindow, node, "Upload");
                XmlDocument uploaded = new XmlDocument();
                uploaded.LoadXml(ralvezo.GetParameters("FDT"));
                XmlElement device = (XmlElement)uploaded.SelectSingleNode("//*[local-name()='DtmDevice']");
                Assert.Equal("TT-KILN-5", device.GetAttribute("tag", "x-schema:FDTDataTypesSchema.xml").Trim());

                Parameters(node, p => ((XmlElement)p.SelectSingleNode("//*[local-name()='DtmDevice']")).SetAttribute("tag", "x-schema:FDTDataTypesSchema.xml", "TT-KILN-6"));
                DtmOnlineTests.Succeeds(mainWindow, node, "Download");
                byte[] tag = ((ObtanorDeviceStandIn.ObtanorDevice)FieldbusSegments.Obtanor.FindStation(5)).GetRecord(0, 18);
                Assert.Equal("TT-KILN-6", Encoding.ASCII.GetString(tag).Trim());
            }, "DeviceStandIns.xml", "gateway-1", "127.0.84.1");
        }
    }
}
