using System.Xml;
using Jigfdt.Fdt100;
using Xunit;

namespace PnioComm.Tests
{
    public class DtmTests
    {
        /// <summary>
        /// What a frame's catalogue reads from the DTM: its information names the device type of the
        /// device application shipped beside the host (ValmeRen.Dtm/Device.PnioComm).
        /// </summary>
        [Fact]
        public void DtmInformationNamesItsDeviceType()
        {
            PnioComm.Dtm.Dtm dtm = new PnioComm.Dtm.Dtm();
            string info = ((IDtmInformation)dtm).GetInformation();
            XmlDocument information = new XmlDocument();
            information.LoadXml(info);
            XmlElement deviceType = (XmlElement)information.SelectSingleNode("//*[local-name()='DtmDeviceType']");
            Assert.NotNull(deviceType);
            Assert.Equal("PROFINET IO communication DTM", deviceType.GetAttribute("deviceTypeInformation"));
            Assert.Equal("PNIO CommDTM", ((XmlElement)deviceType.SelectSingleNode("*[local-name()='VersionInformation']")).GetAttribute("name"));
        }

        /// <summary>
        /// As a frame starts a new DTM: InitNew with the device type of its information, Environment, Config.
        /// The device application starts from its shipped configuration, its device model connected to the
        /// licence server's stand-in, and the function manager offers the DTM's screens.
        /// </summary>
        [Fact]
        public void NewDtmStartsItsDeviceApplicationAndOffersItsScreens()
        {
            FDT12Host.Tests.TestFrame frame = new FDT12Host.Tests.TestFrame();
            PnioComm.Dtm.Dtm dtm = FDT12Host.Tests.TestFrame.Start(new PnioComm.Dtm.Dtm(), frame, "PnioComm1");

            XmlDocument functions = new XmlDocument();
            functions.LoadXml(((IDtm)dtm).GetFunctions(string.Empty));
            XmlNodeList offline = functions.SelectNodes("//*[local-name()='StandardFunction'][*[local-name()='ApplicationId']/@applicationId='fdtOfflineParameterize']");
            Assert.Equal(1, offline.Count);
            Assert.Equal(1, functions.SelectNodes("//*[local-name()='Function'][@label='Topology Scan']").Count);
            Assert.DoesNotContain(frame.Events, e => e.StartsWith("Error"));
        }
    }
}
