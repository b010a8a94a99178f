/*
 * Describes the main online session with the device. It adds logbook, internal parameter and
 * redundancy partner containers to the information, settings, identification, diagnosis and
 * segment containers. Unlike the offline model, it sets no default tags; Decorate only assigns
 * each segment its index offset.
 */
using BrinoLin.Frameworks;

using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;

namespace Zenlavex.Components.DeviceModel.Structure
{
    [TreenodeCommContext("Area", "Device")]
    public class SystemOnlineSession : ObtanorOnlineSessionBase
    {
        public Zenlavex.Components.DeviceModel.Container.OnlineDeviceInformationContainer Sk3DeviceInformation;
        public Zenlavex.Components.DeviceModel.Container.OnlineAdmParametersContainer AdmParameters;

        public Zenlavex.Components.DeviceModel.Container.MbpMasterSettingsContainer MbpMasterSettings;

        public OnlineIdentificationMaintenanceContainer IdentificationMaintenance;
        public Zenlavex.Components.DeviceModel.Container.OnlineSystemDiagnosisContainer SystemDiagnosis;
        public Zenlavex.Components.DeviceModel.Container.LogbookSessionContainer Logbook;

        public Zenlavex.Components.DeviceModel.Container.OnlineInternalParameters InternalParameters;
        public Zenlavex.Components.DeviceModel.Container.RedundancyPartnerContainer RedundancyPartner;

        [DataObjectContainerArray(4)]
        public Zenlavex.Components.DeviceModel.Container.OnlineSegmentContainer[] Segment;

        public override void Decorate(string name,
                                      bool forceInternal,
                                      DecorationFinishedHandler initializationFinished,
                                      bool isSession)
        {
            base.Decorate(name, forceInternal, initializationFinished, isSession);

            // Segment i gets offset 64 + 48·i, giving 64, 112, 160 and 208, the same offsets set
            // in SystemOfflineDeviceModel and FirmwareDownloadSession. This class never assigns
            // Segment, so the array must already be filled when the loop runs after base.Decorate.
            for (int i = 0; i < 4; i++)
            {
                this.Segment[i].Treenode.SetContext("ObtanorIndexOffset", 64 + (i * 48));
            }
        }

    }
}
