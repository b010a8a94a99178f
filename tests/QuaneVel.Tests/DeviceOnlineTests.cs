using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PWID.Enumerations;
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
        private static QuaneVelEventActionProjectNodeArgs RunFromMenu(frmMain mainWindow, IQuaneVelProjectNode node, string entry, bool upload)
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
                    DateTime end = DateTime.Now.AddSeconds(60);
                    while (done == null && DateTime.Now < end)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(20);
                    }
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

        /// <summary>
        /// A RalveZo under a segment channel of a gateway (PnpbDtm) under PnioComm's channel, with no device file: no
        /// gateway answers. Upload from its node's menu, with Yes to connecting first, reaches the DTM, whose connect
        /// through the gateway fails, and ends with the DTM's connection error.
        /// </summary>
        [Fact]
        public void UploadWithoutDevice_EndsWithTheDtmsConnectionError()
        {
            Installation.RunSta(() =>
            {
                Devices.Register("PnioComm.Dtm", "PnpbDtm.Dtm", "RalveZo.Dtm");
                ProjectTests.Run("", (application, mainWindow) =>
                {
                    Assert.True(Installation.CloseMessageBoxes(() => mainWindow.NewProject(), DialogResult.No));
                    IQuaneVelProjectNode pniocomm = Devices.Add(mainWindow, null, "PNIO CommDTM");
                    IQuaneVelProjectNode gateway = Devices.Add(mainWindow, pniocomm.Children[0], "HD2-GTR-4PA.PN");
                    IQuaneVelProjectNode node = Devices.Add(mainWindow, gateway.Children[0], "D0-TI-Ex8.PA");
                    QuaneVelEventActionProjectNodeArgs done = RunFromMenu(mainWindow, node, "Upload", true);
                    Assert.True(done != null, "no end: " + string.Join(" | ", Installation.Messages));
                    Assert.False(done.Success);
                    // the DTM's error, in the kernel's error list
                    string[] errors = application.SOLRIREL.ErrorHandler.Collection.Select(e => e.Description).ToArray();
                    Assert.True(errors.Any(m => m.Contains("Unable to open connection")), "ex: " + done.Exception + " errors: " + string.Join(" | ", errors));
                }, answer: DialogResult.Yes);
            });
        }
    }
}
