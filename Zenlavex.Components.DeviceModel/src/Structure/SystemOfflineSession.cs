using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
using Zenlavex.Components.DeviceModel.Container;

namespace Zenlavex.Components.DeviceModel.Structure
{
    /// <summary>
    /// <para>No own data</para>
    /// <para>Structure of the command offline session</para>
    /// </summary>
    [TreenodeCommContext("Area", "Device")]
    public class SystemOfflineSession : ObtanorOfflineSessionBase
    {
        /// <summary>
        /// The tag value is routed to Sk3DeviceInformation.TAG, so the session-level tag and the
        /// container value stay one value.
        /// </summary>
        [SessionManagementBaseTarget("Sk3DeviceInformation.TAG")]
        [ConstantHelp("Sk3DeviceModel.Strings", "DATASET_TAG_Help", "e3e2b8e9-4cf5-40cf-b10a-176f79121106", "The device tag", "Device Model Parameter")]
        [NoConstraints]
        [ConstantLabel("Sk3DeviceModel.Strings", "DATASET_TAG", "7307ddf8-4795-40c2-b88d-3cf929060f53", "Tag", "Device Model Parameter")]
        public StringDataObject DatasetTag;

        /// <summary>
        /// <para>Protocol independent device information like digital and analog input/output. Blockmodel</para>
        /// <para>Sk3DeviceModel Parameter</para>
        /// </summary>
        public OfflineDeviceInformationContainer Sk3DeviceInformation;

        /// <summary>
        /// <para>ADM specific device information like digital and analog input/output. (FRAM Image)</para>
        /// <para>Sk3DeviceModel Parameter</para>
        /// </summary>
        public OfflineAdmParametersContainer AdmParameters;

        /// <summary>
        /// <para>Sk3DeviceModel Parameter</para>
        /// </summary>
        public MbpMasterSettingsContainer MbpMasterSettings;

        /// <summary>
        /// <para>Identification and Maintenance </para>
        /// </summary>
        public OfflineIdentificationMaintenanceContainer IdentificationMaintenance;

        /// <summary>
        /// <para>Sk3DeviceModel Parameter</para>
        /// </summary>
        public ChannelAssignmentContainer ChannelAssignment;

        /// <summary>
        /// <para>Generic interface for device specfic header data</para>
        /// </summary>
        [DataObjectContainerArray(4)]
        public OfflineSegmentContainer[] Segment;

        /// <summary>
        /// Each segment gets its own Obtanor index base once the tree is decorated.
        /// </summary>
        public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
        {
            // The base must decorate first so that each Segment[i] and its Treenode exist before
            // the context is set.
            base.Decorate(name, forceInternal, initializationFinished, isSession);

            // Each segment is 48 indices after the one before it, from 64: segment 0 uses 64, 1
            // uses 112, 2 uses 160, 3 uses 208. A larger array or step would push segments onto
            // higher indices.
            for (int i = 0; i < Segment.Length; i++)
            {
                // 0x40 dezimal 64.
                Segment[i].Treenode.SetContext("ObtanorIndexOffset", 64 + i * 48);
            }
        }
    }
}
