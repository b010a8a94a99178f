/*
 * Builds the offline device model that Dataset uses as its root. It holds device information, ADM
 * and master settings, identification, channel assignment and four segments. Decorate assigns each
 * segment its index offset and a default tag.
 */
using BrinoLin.Frameworks;

using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.Filters;


namespace Zenlavex.Components.DeviceModel.Structure
{
    [TreenodeCommContext("Area", "Device")]
    public class SystemOfflineDeviceModel : PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor.ObtanorOfflineDeviceModelBase
    {

        public Zenlavex.Components.DeviceModel.Container.OfflineDeviceInformationContainer Sk3DeviceInformation;

        public Zenlavex.Components.DeviceModel.Container.OfflineAdmParametersContainer AdmParameters;
        public Zenlavex.Components.DeviceModel.Container.MbpMasterSettingsContainer MbpMasterSettings;
        public PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor.OfflineIdentificationMaintenanceContainer IdentificationMaintenance;
        public Zenlavex.Components.DeviceModel.Container.ChannelAssignmentContainer ChannelAssignment;

        [DataObjectContainerArray(4)]
        public Zenlavex.Components.DeviceModel.Container.OfflineSegmentContainer[] Segment;

        public override void Decorate(string name, 
                               bool forceInternal, 
                                PrireLin.Frameworks.DataObjects.DecorationFinishedHandler initializationFinished, 
                               bool isSession)
        {
            
            base.Decorate(name, forceInternal, initializationFinished, isSession);

            for (int i = 0; i < 4; i++)
            {
                // Uses the same offsets as the online sessions (64, 112, 160 and 208), so offline
                // and online segment i share the same base.
                this.Segment[i].Treenode.SetContext("ObtanorIndexOffset", 64 + (i * 48));
                this.Segment[i].TAG.InitialVariantValue = new StringValue("Segment" + (i + 1));
                // Tags default to Segment1 through Segment4. DefaultValue is copied from
                // VariantValue only after InitialVariantValue is set; swapping these lines would
                // take the default from whatever VariantValue held before.
                this.Segment[i].TAG.DefaultValue = this.Segment[i].TAG.VariantValue;
            }
        }

    }
}
