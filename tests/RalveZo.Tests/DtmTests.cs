using System.Xml;
using FDT12Host.Tests;
using Jigfdt.Fdt100;
using Xunit;

namespace RalveZo.Tests
{
    public class DtmTests
    {
        internal static RalveZo.Dtm.RalveZo StartNew(TestFrame frame = null)
        {
            return TestFrame.Start(new RalveZo.Dtm.RalveZo(), frame ?? new TestFrame(), "RalveZo1");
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
        /// <summary>
        /// The frame sets the DTM's FDT parameters (a new tag): the FDT adapter takes the dataset lock, writes them
        /// into the device model and answers; the saved DTM loads with the new tag.
        /// </summary>
        [Fact]
        public void ParametersSetFromTheFrameAreSavedAndLoadedBack()
        {
            // the frame's thread, as the DTM's GUI class registers it (054 registers it only there so far)
            PrireLin.Infrastructure.Threading.GuiThreadInformation.RegisterGuiThread(true);
            TestFrame frame = new TestFrame();
            RalveZo.Dtm.RalveZo dtm = StartNew(frame);
            XmlDocument parameters = new XmlDocument();
            parameters.LoadXml(((IDtmParameter)dtm).GetParameters("FDT"));
            XmlElement device = (XmlElement)parameters.SelectSingleNode("//*[local-name()='DtmDevice']");
            device.SetAttribute("tag", "x-schema:FDTDataTypesSchema.xml", "TIC-4711");
            Assert.True(((IDtmParameter)dtm).SetParameters("FDT", parameters.OuterXml));
            Assert.Contains("Lock", frame.Events.ToArray()); // a copy: the host's threads may still add events

            PropertyBag bag = new PropertyBag();
            ((Jigfdt.COMInterop.UCOMIPersistPropertyBag)dtm).Save(bag, true, true);
            RalveZo.Dtm.RalveZo loaded = new RalveZo.Dtm.RalveZo();
            ((Jigfdt.COMInterop.UCOMIPersistPropertyBag)loaded).Load(bag, null);
            Assert.True(((IDtm)loaded).Environment("RalveZo1", new TestFrame()));
            Assert.True(((IDtm)loaded).Config(TestFrame.UserInfo("planningEngineer")));
            XmlDocument reloaded = new XmlDocument();
            reloaded.LoadXml(((IDtmParameter)loaded).GetParameters("FDT"));
            XmlElement reloadedDevice = (XmlElement)reloaded.SelectSingleNode("//*[local-name()='DtmDevice']");
            Assert.Equal("TIC-4711", reloadedDevice.GetAttribute("tag", "x-schema:FDTDataTypesSchema.xml"));
        }
        /// <summary>
        /// The frame asks which control opens the offline function: the DTM names its GUI class.
        /// </summary>
        [Fact]
        public void DtmNamesItsControlForTheOfflineFunction()
        {
            RalveZo.Dtm.RalveZo dtm = StartNew();
            XmlDocument functions = new XmlDocument();
            functions.LoadXml(((IDtm)dtm).GetFunctions(string.Empty));
            XmlElement offline = (XmlElement)functions.SelectSingleNode("//*[local-name()='StandardFunction'][*[@applicationId='fdtOfflineParameterize']]");
            Assert.NotNull(offline);
            string functionCall = "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:f=\"x-schema:DTMFunctionsSchema.xml\"><FDTFunctionCall f:functionId=\"" + offline.GetAttribute("functionId") + "\" /></FDT>";

            Assert.Equal("DTM_RALVEZO.Gui", ((IDtmActiveXInformation)dtm).GetActiveXProgId(functionCall));
            Assert.Equal(typeof(RalveZo.Dtm.RalveZoGui).GUID.ToString("B"), ((IDtmActiveXInformation)dtm).GetActiveXGuid(functionCall));
        }
    }
}
