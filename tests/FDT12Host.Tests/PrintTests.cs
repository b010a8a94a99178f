/*
 * Starts a device DTM in a TestFrame and picks the standard function marked
 * printableStandardFunction='1' from its function list. It calls GetDocumentation with that
 * function id on a worker task and waits up to 60 seconds. The result must be XML whose title is
 * not "Default response" and which names the device.
 */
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
            TestFrame frame = new TestFrame();
            RalveZo.Dtm.RalveZo dtm = TestFrame.Start(new RalveZo.Dtm.RalveZo(), frame, "RalveZo1");

            XmlDocument functions = new XmlDocument();
            functions.LoadXml(((IDtm)dtm).GetFunctions(string.Empty));
            // If no function is marked printable, print is null and the GetAttribute call below
            // throws.
            XmlElement print = (XmlElement)functions.SelectSingleNode("//*[local-name()='StandardFunction'][@printableStandardFunction='1']");
            string call = "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:fct=\"x-schema:DTMFunctionsSchema.xml\"><FDTFunctionCall fct:functionId=\"" + print.GetAttribute("functionId") + "\"/></FDT>";
            // Running on a task lets Wait enforce the time limit. When the call hangs, the failure
            // message lists the frame's events.
            Task<string> doc = Task.Run(() => ((IDtmDocumentation)dtm).GetDocumentation(call));
            Assert.True(doc.Wait(60000), "no documentation; " + string.Join(" | ", frame.Events));
            XmlDocument documentation = new XmlDocument();
            documentation.LoadXml(doc.Result);
            Assert.True(documentation.DocumentElement.GetAttribute("title") != "Default response", string.Join(" | ", frame.Events));
            Assert.Contains("Temperature Multi Input Device", doc.Result);
        }
    }
}
