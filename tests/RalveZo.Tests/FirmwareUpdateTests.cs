using System.Linq;
using System.Windows.Forms;
using System.Xml;
using FDT12Host.Tests;
using Jigfdt.Fdt100;
using Xunit;

namespace RalveZo.Tests
{
    /// <summary>The firmware update screen (105) as a frame opens it through the DTM's GUI class.</summary>
    public class FirmwareUpdateTests
    {
        /// <summary>
        /// The firmware update requires the service role (103); the frame's highest user level (planning engineer) gives the
        /// configuration level only, so the function is listed disabled and the GUI class refuses to open it.
        /// </summary>
        [Fact]
        public void FirmwareUpdateIsRefusedBelowTheServiceRole()
        {
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            var frame = new TestFrame();
            RalveZo.Dtm.RalveZo dtm = DtmTests.StartNew(frame);
            XmlDocument functions = new XmlDocument();
            functions.LoadXml(((IDtm)dtm).GetFunctions(string.Empty));
            XmlElement function = (XmlElement)functions.SelectSingleNode("//*[local-name()='Function'][@label='Firmware update']");
            Assert.Equal("0", ((XmlElement)function.SelectSingleNode("*[local-name()='Status']")).GetAttribute("enabled"));
            string functionCall = "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:f=\"x-schema:DTMFunctionsSchema.xml\"><FDTFunctionCall f:functionId=\"" + function.GetAttribute("functionId") + "\" /></FDT>";
            var gui = new RalveZo.Dtm.RalveZoGui();
            using (Form form = new Form())
            {
                form.Controls.Add(gui);
                form.Show();
                Assert.False(((IDtmActiveXControl)gui).Init("1", functionCall, dtm));
                Assert.Empty(gui.Controls.Cast<Control>());
            }
        }
    }
}
