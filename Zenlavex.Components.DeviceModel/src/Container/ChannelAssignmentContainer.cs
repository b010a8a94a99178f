/*
 * Declares the channel-assignment data objects for the device and gives the base container an
 * ident number, user-parameter bytes and configuration bytes. ModuleConfiguration is a persistent
 * enumeration that defaults to 0. Its DA writability is tied by attribute to
 * ProtectedByChannelAssignment and the sibling CommunicationEnabled flag. ModuleDescription and
 * UserPrmData are linked through dependency classes to ModuleConfiguration and other settings, and
 * UserPrm exposes UserPrmData's current bytes to the base.
 */
using BrinoLin.BasicDataTypes;

using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
using PrireLin.Services.Implementation.Application.Communication;
using DeviceModelCommunicationService = PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;

namespace Zenlavex.Components.DeviceModel.Container {
    /// <summary>
    /// Contains the Device's Channel Assignments.
    /// </summary>
    public class ChannelAssignmentContainer : ObtanorChannelAssignmentContainerBase {
        protected override ushort IdentNumber
        {
            get
            {
                return 2472;
            }
        }

        /// <summary>
        /// Returns UserPrmData's current bytes, so the base sees whatever that data object holds at
        /// the moment of the call.
        /// </summary>
        protected override byte[] UserPrm
        {
            get
            {
                return this.UserPrmData.Value;
            }
        }

        protected override byte[] CfgData
        {
            get
            {
                // A new one-byte array is built on every get, so a caller that changes the
                // returned array does not affect later reads.
                return new byte[] {0xb0};
            }
        }

        [ConstantHelp("Sk3DeviceModel.Strings", "ModuleConfiguration_Help", "a0522fea-6f4e-4a0d-b257-02db664daa2e", "Select the module you want to use for cyclic data exchange configuration", "Channel assignment parameter")]
        [ConstantLabel("Sk3DeviceModel.Strings", "ModuleConfiguration", "83700aaf-31ec-491d-b6c1-e85eb5b3bd12", "Module Configuration", "Channel assignment parameter")]
        [ConstantEnumerationDefault ( 0 )]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.OfflineFast)]
		[DAWritableIfArgumentsAndParametersEqual(EConstraintDependencyUsage.PrimaryDependency, "ProtectedByChannelAssignment", "^.CommunicationInformation.CommunicationEnabled", false, false)]
        [NoConstraints()]
        [Persistent()]
        public GenericNonExtendableEnumerationDataObject<DataObjects.EModuleConfiguration> ModuleConfiguration;
        /// <summary>
        /// Linked to ModuleConfiguration through ModuleDescriptionForwarder and carries no
        /// constraints of its own.
        /// </summary>
        [Dependency ( typeof( ModuleDescriptionForwarder ), "ModuleConfiguration" )]
        [NoConstraints]
        public LocalizedStringDataObject ModuleDescription;

        /// <summary>
        /// Linked through ChannelAssignmentDependency to ProtectedByChannelAssignment,
        /// ModuleConfiguration and four settings reached through the parent path under
        /// MbpMasterSettings and AdmParameters.
        /// </summary>
        [Dependency(typeof(ChannelAssignmentDependency), "ProtectedByChannelAssignment", "ModuleConfiguration", "^.MbpMasterSettings.WATCHDOG", "^.MbpMasterSettings.RETRY_LIMIT", "^.MbpMasterSettings.NUM_MBP_SEGMENTS", "^.AdmParameters.DMA_OBSERVER_ENABLE")]
        [NoConstraints]
        internal ByteArrayDataObject UserPrmData;
    }
}
