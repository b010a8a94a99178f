using System.Xml;
using FDT12Host.Tests;
using Jigfdt.Fdt100;
using Xunit;

namespace RalveZo.Tests
{
    public class DtmTests
    {
        private static RalveZo.Dtm.RalveZo StartNew()
        {
            RalveZo.Dtm.RalveZo dtm = new RalveZo.Dtm.RalveZo();
            XmlDocument information = new XmlDocument();
            information.LoadXml(((IDtmInformation)dtm).GetInformation());
            XmlElement deviceType = (XmlElement)information.SelectSingleNode("//*[local-name()='DtmDeviceType']");
            Assert.NotNull(deviceType);
            Assert.True(((IDtm)dtm).InitNew("<FDT xmlns=\"x-schema:DTMInitSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" + deviceType.OuterXml + "</FDT>"));
            Assert.True(((IDtm)dtm).Environment("RalveZo1", new TestFrame()));
            Assert.True(((IDtm)dtm).Config(TestFrame.UserInfo("planningEngineer")));
            return dtm;
        }

        /// <summary>
        /// As a frame does: the DTM's information names its device type, InitNew takes it, and the started
        /// DTM (its device application from the shipped definition) lists the function manager's functions.
        /// </summary>
        [Fact]
        public void NewDtmStartsItsDeviceApplicationAndListsItsFunctions()
        {
            RalveZo.Dtm.RalveZo dtm = StartNew();

            string functions = ((IDtm)dtm).GetFunctions(string.Empty);
            // the offline, diagnosis, measurement and simulation screens as FDT standard functions, the others by name
            Assert.Contains("fdtOfflineParameterize", functions);
            Assert.Contains("fdtDiagnosis", functions);
            Assert.Contains("fdtObserve", functions);
            Assert.Contains("fdtForce", functions);
            Assert.Contains("Online Parameterization", functions);
            Assert.Contains("Firmware update", functions);
        }
    }
}
