using System.Threading.Tasks;
using System.Xml;
using Jigfdt.Fdt100;
using Xunit;

namespace FDT12Host.Tests
{
    /// <summary>The frame's print of a device DTM (RalveZo): the FDT documentation of its offline print function.</summary>
    public class PrintTests
    {
        [Fact]
        public void OfflinePrintGivesTheDocumentation()
        {
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            RalveZo.Dtm.RalveZo dtm = new RalveZo.Dtm.RalveZo();
            XmlDocument information = new XmlDocument();
            information.LoadXml(((IDtmInformation)dtm).GetInformation());
            XmlElement deviceType = (XmlElement)information.SelectSingleNode("//*[local-name()='DtmDeviceType']");
            Assert.True(((IDtm)dtm).InitNew("<FDT xmlns=\"x-schema:DTMInitSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" + deviceType.OuterXml + "</FDT>"));
            TestFrame frame = new TestFrame();
            Assert.True(((IDtm)dtm).Environment("RalveZo1", frame));
            Assert.True(((IDtm)dtm).Config(TestFrame.UserInfo("planningEngineer")));

            XmlDocument functions = new XmlDocument();
            functions.LoadXml(((IDtm)dtm).GetFunctions(string.Empty));
            XmlElement print = (XmlElement)functions.SelectSingleNode("//*[local-name()='StandardFunction'][@printableStandardFunction='1']");
            string call = "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:fct=\"x-schema:DTMFunctionsSchema.xml\"><FDTFunctionCall fct:functionId=\"" + print.GetAttribute("functionId") + "\"/></FDT>";
            Task<string> doc = Task.Run(() => ((IDtmDocumentation)dtm).GetDocumentation(call));
            Assert.True(doc.Wait(60000), "no documentation; " + string.Join(" | ", frame.Events));
            XmlDocument documentation = new XmlDocument();
            documentation.LoadXml(doc.Result);
            Assert.True(documentation.DocumentElement.GetAttribute("title") != "Default response", string.Join(" | ", frame.Events));
            Assert.Contains("Temperature Multi Input Device", doc.Result);
        }
    }
}
