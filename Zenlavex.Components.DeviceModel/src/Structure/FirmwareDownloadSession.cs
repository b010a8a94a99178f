/*
 * Describes the online session used for firmware download: device information, identification, the
 * download container, master settings, diagnosis and four segment containers. After decoration,
 * each segment is given its own index offset.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
using Zenlavex.Components.DeviceModel.Container;

namespace Zenlavex.Components.DeviceModel.Structure
{
    [TreenodeCommContext("Area", "Device")]
    public class FirmwareDownloadSession : ObtanorOnlineSessionBase
    {
        public OnlineDeviceInformationContainer Sk3DeviceInformation;
        public OnlineIdentificationMaintenanceContainer IdentificationMaintenance;
        public FirmwareDownloadSessionContainer FirmwareDownload;

        public MbpMasterSettingsContainer MbpMasterSettings;

        public OnlineSystemDiagnosisContainer SystemDiagnosis;

        [DataObjectContainerArray(4)]
        public OnlineSegmentContainer[] Segment;

        public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
        {
            base.Decorate(name, forceInternal, initializationFinished, isSession);

            // Gives segment i the offset 64 + 48·i, so the four segments start at 64, 112, 160 and
            // 208. The bound 4 matches the array size declared on Segment.
            for (int i = 0; i < 4; i++)
            {
                this.Segment[i].Treenode.SetContext("ObtanorIndexOffset", 64 + (i * 48));
            }

        }
    }
}
