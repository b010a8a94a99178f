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
        /// A RalveZo at the project's top has no device to reach (an FDT 1.2 device DTM refuses a communication of
        /// null): Upload from its node's menu, with Yes to connecting first, asks the DTM to connect and ends with its
        /// refusal instead of a connection that was only flagged.
        /// </summary>
        [Fact]
        public void UploadWithoutDevice_EndsWithTheDtmsRefusal()
        {
            Installation.RunSta(() =>
            {
                Devices.Register("RalveZo.Dtm");
                ProjectTests.Run("", (application, mainWindow) =>
                {
                    Assert.True(Installation.CloseMessageBoxes(() => mainWindow.NewProject()));
                    IQuaneVelProjectNode node = Devices.Add(mainWindow, null, "RalveZo.Dtm.RalveZo");
                    QuaneVelEventActionProjectNodeArgs done = RunFromMenu(mainWindow, node, "Upload", true);
                    Assert.True(done != null, "no end: " + string.Join(" | ", Installation.Messages));
                    Assert.False(done.Success);
                    Assert.Contains("could not connect", done.Exception.Message);
                    Assert.Equal(QuaneVelEnumNodeOnlineState.ID_OSTATE_NOCONNECTION, node.OnlineState);
                });
            });
        }
    }
}
