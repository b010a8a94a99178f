using System.Threading.Tasks;
using System.Xml;
using FDT12Host.Tests;
using Jigfdt.Fdt100;
using Xunit;

namespace Caltevia.Tests
{
    /// <summary>The frame's print of the Caltevia DTM: the FDT documentation of its offline print function.</summary>
    public class PrintTests
    {
        [Fact]
        public void OfflinePrintGivesTheDocumentation()
        {
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            TestFrame frame = new TestFrame();
            Caltevia.Dtm.Caltevia dtm = DtmTests.StartNew(frame);

            XmlDocument functions = new XmlDocument();
            functions.LoadXml(((IDtm)dtm).GetFunctions(string.Empty));
            XmlElement print = (XmlElement)functions.SelectSingleNode("//*[local-name()='StandardFunction'][@printableStandardFunction='1']");
            string call = "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:fct=\"x-schema:DTMFunctionsSchema.xml\"><FDTFunctionCall fct:functionId=\"" + print.GetAttribute("functionId") + "\"/></FDT>";
            Task<string> doc = Task.Run(() => ((IDtmDocumentation)dtm).GetDocumentation(call));
            // The print port builds a full copy of the offline device model; late in a loaded run that takes tens of seconds.
            Assert.True(doc.Wait(60000), "no documentation; " + string.Join(" | ", frame.Events));
            XmlDocument documentation = new XmlDocument();
            documentation.LoadXml(doc.Result);
            Assert.True(documentation.DocumentElement.GetAttribute("title") != "Default response", string.Join(" | ", frame.Events));
            Assert.Contains("Multi Input Output Device", doc.Result);
            Assert.Contains("Invert Out", doc.Result);   // a DO block label whose resource has no uuid
        }
    }
}
