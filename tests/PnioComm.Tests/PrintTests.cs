/*
 * Checks the communication DTM's offline print end to end: the DTM is started in a ProjectFrame,
 * its function list is searched for the printable standard function, and that function's id goes
 * into the call for GetDocumentation. The answer must be a real document, not the default
 * response, and it must mention DTM address assignment.
 */
using System;
using System.Threading.Tasks;
using System.Xml;
using FDT12Host.Tests;
using Jigfdt.Fdt100;
using Xunit;

namespace PnioComm.Tests
{
    /// <summary>The frame's print of the communication DTM: the documentation of its offline print function.</summary>
    public class PrintTests
    {
        [Fact]
        public void OfflinePrintGivesTheDocumentation()
        {
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            ProjectFrame frame = new ProjectFrame();
            PnioComm.Dtm.Dtm dtm = TestFrame.Start(new PnioComm.Dtm.Dtm(), frame, "PnioComm1");
            XmlDocument functions = new XmlDocument();
            functions.LoadXml(((IDtm)dtm).GetFunctions(string.Empty));
            // the offline parameterization is the printable function
            XmlElement print = (XmlElement)functions.SelectSingleNode("//*[local-name()='StandardFunction'][@printableStandardFunction='1']");
            string call = "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:fct=\"x-schema:DTMFunctionsSchema.xml\"><FDTFunctionCall fct:functionId=\"" + print.GetAttribute("functionId") + "\"/></FDT>";
            // Runs on a pool thread so the test thread can poll for completion with a bound. On a
            // timeout or a default title, the frame's recorded events go into the failure message.
            Task<string> doc = Task.Run(() => ((IDtmDocumentation)dtm).GetDocumentation(call));
            Assert.True(TestFrame.WaitFor(() => doc.IsCompleted, 60000), "no documentation; " + string.Join(" | ", frame.Events));
            XmlDocument documentation = new XmlDocument();
            documentation.LoadXml(doc.Result);
            Assert.True(documentation.DocumentElement.GetAttribute("title") != "Default response", string.Join(" | ", frame.Events));
            Assert.Contains("DTM address assignment", doc.Result);
        }
    }
}
