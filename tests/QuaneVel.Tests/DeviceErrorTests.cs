using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using IxmeLix5;
using PWID.EventArgs;
using PWID.Interfaces;
using Xunit;

namespace QuaneVel.Tests
{
    /// <summary>
    /// What the main window shows of a device's online job: its error in a message box (while the program parameter
    /// ShowDTMErrorMessages is on), the name its upload reads in the project tree. A device under the gateway of the
    /// tests' device file (DtmOnlineTests.Run), reached from its node's menu.
    /// </summary>
    public class DeviceErrorTests
    {
        /// <summary>
        /// Upload from the node's menu; once the kernel has added the node's errors of the failed upload (the DTM's
        /// connection error, the helper's "EndUpload returned false") to its error list, the message boxes the main
        /// window shows for them are answered: the texts of those naming the node.
        /// </summary>
        private static List<string> FailedUpload(frmMain mainWindow, IQuaneVelProjectNode node)
        {
            IQuaneVelErrorHandler errors = modGlobalVariables.SOLRIREL.ErrorHandler;
            List<string> added = new List<string>();
            EventHandler<QuaneVelEventActionErrorDescriptorArgs> add = (s, e) => { if (e.Error.Source == node) { lock (added) { added.Add(e.Error.Description); } } };
            Func<bool> both = () => { lock (added) { return added.Any(d => d.Contains("Unable to open connection")) && added.Contains("EndUpload returned false"); } };
            errors.AddEvent += add;
            Installation.Messages.Clear();
            try
            {
                QuaneVelEventActionProjectNodeArgs done = DeviceOnlineTests.RunFromMenu(mainWindow, node, "Upload", true);
                Assert.True(done != null && !done.Success, done == null ? "no end" : "succeeded");
                Installation.CloseMessageBoxes(() =>
                {
                    ProjectTests.WaitFor(both);
                    Application.DoEvents();
                    return true;
                });
            }
            finally
            {
                errors.AddEvent -= add;
            }
            Assert.True(both(), string.Join(" | ", errors.Collection.Select(e => e.Description)));
            return Installation.Messages.Where(m => m.StartsWith(node.Tagname + ": ")).ToList();
        }

        // RalveZo under the gateway's first segment, at the bus address of the file's station on its second segment (the
        // gateway reaches a segment's stations alone): its failed upload shows
        // the DTM's error in a message box; with ShowDTMErrorMessages off (as Advanced Scan sets it through the UI
        // kernel's program parameters for its scan) the next failed upload shows none.
        [Fact]
        public void FailedUpload_ShowsTheDevicesError_ButNotWhileTheParameterIsOff()
        {
            DtmOnlineTests.Run(new[] { "PnpbDtm.Dtm", "RalveZo.Dtm" }, "HD2-GTR-4PA.PN", "gateway-2", "127.0.84.3", (mainWindow, gateway) =>
            {
                IQuaneVelProjectNode node = Devices.Add(mainWindow, Devices.Channel(gateway), "D0-TI-Ex8.PA");
                DeviceOnlineTests.Parameters(node, p => ((XmlElement)p.SelectSingleNode("//*[@busAddress]")).SetAttribute("busAddress", "6"));
                Assert.Contains(FailedUpload(mainWindow, node), m => m.Contains("Unable to open connection"));

                IQuaneVelProgramParameter parameter = modGlobalVariables.PWPO;
                XmlDocument xml = new XmlDocument();
                xml.LoadXml(parameter.Parameter);
                ((XmlElement)xml.SelectSingleNode("//*[local-name()='ShowDialogOnDeviceError']")).SetAttribute("showDialogOnDeviceError", "0");
                IAsyncResult set = parameter.BeginSetParameter(clsGuid.GetGuid(), xml.OuterXml, null, null);
                ProjectTests.WaitFor(() => set.IsCompleted);
                Assert.True(parameter.EndSetParameter(set));
                Assert.Empty(FailedUpload(mainWindow, node));
            });
        }
    }
}
