using System.Text;
using System.Xml;
using ObtanorDeviceStandIn;
using OEMFDTContainer.Runtime;
using RalveZo.Tests;
using Xunit;

namespace Zenlavex.Tests
{
    /// <summary>
    /// The interface unit at bus address 12 of the frame's tests' device file, uploaded and then found in data exchange
    /// (its diagnosis with the cyclic parameters locked) before a download of a changed tag.
    /// </summary>
    public class DownloadTests
    {
        private static void DownloadInDataExchange(byte[] retryLimit, bool observerEnableReadOnly)
        {
            var device = new ContainerDevice(typeof(Zenlavex.Hosts.Dtm.Zenlavex).Assembly, "DTM_HD2_GTR_4PA.DTMMain", "DtmDevices.xml", "12");
            var station = (ObtanorDevice)FieldbusSegments.Obtanor.FindStation(12);
            byte[] diagnosis = station.GetRecord(1, 46), retry = station.GetRecord(1, 62), tag = station.GetRecord(1, 66);
            Assert.True(device.Run(true));
            station.SetRecord(1, 46, new byte[] { 0, 0, 8, 0 });
            station.SetRecord(1, 62, retryLimit ?? retry);
            station.SetRecord(1, 64, station.GetRecord(1, 64), observerEnableReadOnly);
            try
            {
                device.Change(p => ((XmlElement)p.SelectSingleNode("//*[local-name()='DtmDevice']")).SetAttribute("tag", "x-schema:FDTDataTypesSchema.xml", "IU-CHANGED"));
                Assert.False(device.Run(false));
                Assert.Equal(Encoding.ASCII.GetString(tag), Encoding.ASCII.GetString(station.GetRecord(1, 66)));
            }
            finally
            {
                station.SetRecord(1, 46, diagnosis);
                station.SetRecord(1, 62, retry);
                station.SetRecord(1, 64, station.GetRecord(1, 64));
                station.SetRecord(1, 66, tag);
            }
        }

        /// <summary>
        /// The device's retry limit is no longer the uploaded one: the download stops after the DTM's message that the
        /// changed cyclic parameters are locked, and the changed tag does not reach the station.
        /// </summary>
        [Fact]
        public void DownloadStopsWhenChangedCyclicParametersAreLocked()
        {
            DownloadInDataExchange(new byte[] { 5 }, false);
        }

        /// <summary>
        /// The cyclic parameters are unchanged but the device refuses the diagnosis module enable setting: the download
        /// stops after the DTM's message that it is not possible, and the changed tag does not reach the station.
        /// </summary>
        [Fact]
        public void DownloadStopsWhenTheLockedDeviceRefusesTheObserverSetting()
        {
            DownloadInDataExchange(null, true);
        }
    }
}
