using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Jigfdt.Fdt100;
using Xunit;

namespace FDT12Host.Tests
{
    /// <summary>
    /// As a frame opens a DTM's screen: it creates the GUI class the DTM names, initialises it with the
    /// function call (IDtmActiveXControl.Init) and later asks it to close (PrepareToRelease).
    /// </summary>
    public class GuiTests
    {
        [Fact]
        public void FrameOpensAndClosesTheOfflineScreenThroughTheActiveXControl()
        {
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            TestFrame frame = new TestFrame();
            RalveZo.Dtm.RalveZo dtm = TestFrame.Start(new RalveZo.Dtm.RalveZo(), frame, "RalveZo1");

            XmlDocument functions = new XmlDocument();
            functions.LoadXml(((IDtm)dtm).GetFunctions(string.Empty));
            XmlElement offline = (XmlElement)functions.SelectSingleNode("//*[local-name()='StandardFunction'][*[@applicationId='fdtOfflineParameterize']]");
            string functionCall = "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:f=\"x-schema:DTMFunctionsSchema.xml\"><FDTFunctionCall f:functionId=\"" + offline.GetAttribute("functionId") + "\" /></FDT>";

            RalveZo.Dtm.RalveZoGui gui = new RalveZo.Dtm.RalveZoGui();
            using (Form form = new Form())
            {
                form.Controls.Add(gui);
                form.Show();
                Assert.True(((IDtmActiveXControl)gui).Init("1", functionCall, dtm), string.Join(" | ", frame.Events));
                Assert.IsType<RalveZo.Gui.Offline.OfflineGui>(Assert.Single(gui.Controls.Cast<Control>()));
                // the frame's message loop runs what the screen posted to itself (its data's answers initialise its controls)
                for (int i = 0; i < 100; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }

                Assert.True(((IDtmActiveXControl)gui).PrepareToRelease());
            }
        }
    }
}
