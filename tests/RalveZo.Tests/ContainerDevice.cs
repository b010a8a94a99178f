using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;
using Jigfdt.Fdt100;
using OEMFDTContainer.Runtime;
using Xunit;

namespace RalveZo.Tests
{
    /// <summary>
    /// A DTM's online jobs as the frame's device object runs them through the container stand-in: the container
    /// started with a device file beside the tests (its Obtanor stations on the segment of the container's own channel),
    /// the DTM added from the catalogue below a DP master that no DTM of the repository serves, at a station's bus address.
    /// </summary>
    internal class ContainerDevice
    {
        private readonly IFDT12xDTMProxy m_Proxy;
        private readonly ManualResetEventSlim m_Finished = new ManualResetEventSlim();
        private bool m_Success;

        /// <summary>The messages of the DTM's errors, as the frame hears them.</summary>
        internal readonly List<string> Errors = new List<string>();

        internal ContainerDevice(Assembly dtm, string progId, string deviceFile, string busAddress)
        {
            Environment.SetEnvironmentVariable(FieldbusSegments.DeviceFileSetting, Path.Combine(Path.GetDirectoryName(typeof(ContainerDevice).Assembly.Location), deviceFile));
            IRuntimeFrame frame = new RuntimeFrameReflectionFactory().CreateRuntimeFrame(
                "<configuration><appSettings><settings><add key=\"EnabledFdtVersions\" value=\"1\" /></settings></appSettings></configuration>");
            frame.Start(null, new UserInformation { UserName = "test", UserRole = UserRoleEnum.Specialist }, null);
            Environment.SetEnvironmentVariable(FieldbusSegments.DeviceFileSetting, null);
            RegAsm.Registration.Register(dtm, true);
            IFrameProject project = frame.CreateProject("Project", null, null);
            project.DTMs.Events.DTMUploadFinished += (s, id, success) => Finished(success);
            project.DTMs.Events.DTMDownloadFinished += (s, id, success) => Finished(success);
            project.DTMs.Events.DTMError += (s, id, message) => { lock (Errors) Errors.Add(message); };
            using (IDTMCatalog catalog = frame.GetDTMCatalog(DataAccessModeEnum.Read, null))
            {
                IDTMListItem item = project.DTMs.AddDtm(frame.RuntimeFactory.CreateTypeInfoProvider(
                    catalog.DTMTypeQuery("", "").OfType<IDtmInfoEntryFdt1>().Single(e => e.ProgId == progId).DeviceTypes.Single()));
                project.Topology.AddDTM(item.DTMID, "DPMaster1", "DP-1", false);
                m_Proxy = (IFDT12xDTMProxy)item.OpenDTM();
            }
            Change(p => ((XmlElement)p.SelectSingleNode("//*[@busAddress]")).SetAttribute("busAddress", busAddress));
        }

        /// <summary>The DTM takes a change of its FDT parameters, as a frame's parameter screen makes it.</summary>
        internal void Change(Action<XmlDocument> change)
        {
            IDtmParameter dtm = (IDtmParameter)m_Proxy.FDTDTM;
            XmlDocument parameters = new XmlDocument();
            parameters.LoadXml(dtm.GetParameters("FDT"));
            change(parameters);
            Assert.True(dtm.SetParameters("FDT", parameters.OuterXml));
        }

        /// <summary>Upload or download through the container's proxy; its end as the project's event reports it.</summary>
        internal bool Run(bool upload)
        {
            m_Finished.Reset();
            Assert.True(upload ? m_Proxy.Upload() : m_Proxy.Download());
            Assert.True(m_Finished.Wait(TimeSpan.FromMinutes(2)), "no end");
            return m_Success;
        }

        private void Finished(bool success)
        {
            m_Success = success;
            m_Finished.Set();
        }
    }
}
