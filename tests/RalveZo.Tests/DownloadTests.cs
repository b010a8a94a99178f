using System.Linq;
using System.Xml;
using ObtanorDeviceStandIn;
using OEMFDTContainer.Runtime;
using Xunit;

namespace RalveZo.Tests
{
    public class DownloadTests
    {
        /// <summary>
        /// The README's example RalveZo (bus address 5 of DeviceStandIns.xml) refuses the eighth AI block's target mode
        /// (that record read-only): the download ends after the DTM's message that the blocks can't be set out of service,
        /// without going on to write the parameters.
        /// </summary>
        [Fact]
        public void DownloadStopsWhenABlockRefusesOutOfService()
        {
            var device = new ContainerDevice(typeof(RalveZo.Dtm.RalveZo).Assembly, "DTM_RALVEZO.DTMMain", "DeviceStandIns.xml", "5");
            var station = (ObtanorDevice)FieldbusSegments.Obtanor.FindStation(5);
            station.SetRecord(8, 21, station.GetRecord(8, 21), true);
            device.Change(p => ((XmlElement)p.SelectSingleNode("//*[local-name()='DtmDevice']")).SetAttribute("tag", "x-schema:FDTDataTypesSchema.xml", "TT-KILN-7"));

            Assert.False(device.Run(false));
            string[] errors;
            lock (device.Errors) errors = device.Errors.ToArray();
            Assert.Contains(errors, e => e.Contains("Failed to set AI Function Blocks to OOS"));
            Assert.DoesNotContain(errors, e => e.Contains("Downloading data to device failed"));
        }
    }
}
