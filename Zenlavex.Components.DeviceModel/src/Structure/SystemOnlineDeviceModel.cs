using BrinoLin.Frameworks;

using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;

namespace Zenlavex.Components.DeviceModel.Structure
{
    /// <summary>
    /// Online device model: the device's parameters as read from and written to the interface unit.
    /// It holds every container that the online sessions (online, command and firmware download
    /// session) show.
    /// </summary>
    [TreenodeCommContext("Area", "Device")]
    public class SystemOnlineDeviceModel : ObtanorOnlineDeviceModelBase
    {
        public Zenlavex.Components.DeviceModel.Container.OnlineDeviceInformationContainer Sk3DeviceInformation;
        public Zenlavex.Components.DeviceModel.Container.OnlineAdmParametersContainer AdmParameters;
        public Zenlavex.Components.DeviceModel.Container.MbpMasterSettingsContainer MbpMasterSettings;
        public OnlineIdentificationMaintenanceContainer IdentificationMaintenance;
        public Zenlavex.Components.DeviceModel.Container.OnlineSystemDiagnosisContainer SystemDiagnosis;
        public Zenlavex.Components.DeviceModel.Container.LogbookContainer Logbook;
        public Zenlavex.Components.DeviceModel.Container.OnlineInternalParameters InternalParameters;
        public Zenlavex.Components.DeviceModel.Container.RedundancyPartnerContainer RedundancyPartner;
        public Zenlavex.Components.DeviceModel.Container.CommandContainer Commands;
        public Zenlavex.Components.DeviceModel.Container.FirmwareDownloadContainer FirmwareDownload;

        [DataObjectContainerArray(4)]
        public Zenlavex.Components.DeviceModel.Container.OnlineSegmentContainer[] Segment;

        public override void Decorate(string name,
                                      bool forceInternal,
                                      DecorationFinishedHandler initializationFinished,
                                      bool isSession)
        {
            base.Decorate(name, forceInternal, initializationFinished, isSession);

            for (int i = 0; i < 4; i++)
            {
                // Same offset rule as the offline model and the sessions: 64 + i * 48.
                this.Segment[i].Treenode.SetContext("ObtanorIndexOffset", 64 + (i * 48));
            }
        }
    }
}
