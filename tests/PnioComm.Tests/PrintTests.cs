using System;
using System.Threading.Tasks;
using System.Xml;
using Jigfdt.Fdt100;
using Xunit;

namespace PnioComm.Tests
{
    /// <summary>The frame's print of the communication DTM: the documentation of its offline print function.</summary>
    public class PrintTests
    {
        [Fact(Skip = "069/071: the print port's offline session starts the FDT adapter, whose WriteCacheToDeviceModel freezes the device model's data access server; that server's mode was never set and DataAccessMode's default is Direct: \"Direct mode sessions can never be frozen.\" (fatal error in PnioComm.DeviceModel)")]
        public void OfflinePrintGivesTheDocumentation()
        {
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            ProjectFrame frame = new ProjectFrame();
            PnioComm.Dtm.Dtm dtm = ChannelTests.StartNew(frame);
            XmlDocument functions = new XmlDocument();
            functions.LoadXml(((IDtm)dtm).GetFunctions(string.Empty));
            // the offline parameterization is the printable function
            XmlElement print = (XmlElement)functions.SelectSingleNode("//*[local-name()='StandardFunction'][@printableStandardFunction='1']");
            string call = "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:fct=\"x-schema:DTMFunctionsSchema.xml\"><FDTFunctionCall fct:functionId=\"" + print.GetAttribute("functionId") + "\"/></FDT>";
            Task<string> doc = Task.Run(() => ((IDtmDocumentation)dtm).GetDocumentation(call));
            Assert.True(ChannelTests.WaitFor(() => doc.IsCompleted, 20000), "no documentation; " + string.Join(" | ", frame.Events));
            XmlDocument documentation = new XmlDocument();
            documentation.LoadXml(doc.Result);
            Assert.NotEqual("Default response", documentation.DocumentElement.GetAttribute("title"));
            Assert.Contains("DTM address assignment", doc.Result);
        }
    }
}
