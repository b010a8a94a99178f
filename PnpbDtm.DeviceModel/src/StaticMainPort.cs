/*
 * Static main port of the device model, built on the online model type SystemOnlineDeviceModel. It
 * creates an ObtanorBridge in Initialize and, during service initialization, links that bridge to
 * the parent communication server obtained with the bridge's own client. GetObtanorBridge then
 * wraps the bridge as the master server of a new TransactionManagementServer for each caller.
 * Dataset and OnlineDeviceModel narrow the base properties to this module's concrete types. When
 * persistence is set, the help file name is written into the dataset's environment information.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using PrireLin.Frameworks.BaseModules.ProtocolSpecific;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Licensing.LicensingService;
using PrireLin.Services.Application.StartStopServerService;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;
using PnpbDtm.DeviceModel.Structure;
using PnpbDtm.Shared;

namespace PnpbDtm.DeviceModel
{
    [RequiredService("HostData", typeof(IBaseSubscriptionServer))]
    [RequiredService("Licensing", typeof(IBaseSubscriptionServer))]
    [DynamicRequiredService("ParametersAdapter", typeof(IStartStopServerServer))]
    [RequiredService("Licensing", typeof(ILicensingServer))]
    [RequiredService("Messaging", typeof(IMessagingServer))]
    [RequiredService("FunctionManager", typeof(IFunctionExecutionServer))]
    [RequiredService("FunctionManager", typeof(IBaseSubscriptionServer))]
    [DynamicRequiredService("Communication", typeof(IDeviceModelCommunicationServer))]
    [DynamicRequiredService("Communication", typeof(IDeviceParameterMonitoringServer))]
    public partial class StaticMainPort : ProfinetDeviceModelStaticMainPortBase
    {
        /// <summary>
        /// Stays null until Initialize runs, so GetObtanorBridge and InitializeServicesRequest
        /// depend on that order.
        /// </summary>
        private ObtanorBridge _obtanorBridge;

        /// <summary>
        /// The type passed here is the one the OnlineDeviceModel property casts back to.
        /// </summary>
        public StaticMainPort()
            : base(typeof (SystemOnlineDeviceModel))
        {
        }

        public SystemOfflineDeviceModel Dataset
        {
            // The as-cast yields null if the base dataset is of another type.
            get { return base.Dataset as SystemOfflineDeviceModel; }
        }

        public new SystemOnlineDeviceModel OnlineDeviceModel
        {
            get { return base.OnlineDeviceModel as SystemOnlineDeviceModel; }
        }

        public ITransactionManagementServer GetObtanorBridge(ITransactionManagementClient client)
        {
            // Each call builds a new server sharing the same bridge and SequenceDomain; the cast
            // throws if the bridge does not implement ITransactionManagementMasterServer.
            return new TransactionManagementServer(
                SequenceDomain,
                (ITransactionManagementMasterServer)_obtanorBridge,
                client);
        }

        /// <summary>The bridge to the PA slaves; its port (ObtanorBridgePort) tells it of itself on activation.</summary>
        internal ObtanorBridge ObtanorBridge
        {
            get { return _obtanorBridge; }
        }

        protected override void Initialize()
        {
            // Uses the port's SequenceDomain, the same domain later given to each
            // TransactionManagementServer.
            _obtanorBridge = new ObtanorBridge(SequenceDomain);
        }

        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            // The bridge's client is needed first because the parent communication server is
            // obtained through it.
            var obtanorBridgeClient = _obtanorBridge.GetClient();
            var parentCommunicationServer = GetMergingDeviceModelParentCommunication(obtanorBridgeClient);
            // The bridge is given its parent before initialization is reported done.
            _obtanorBridge.SetParent(parentCommunicationServer);

            InitializeServicesResponse();
        }

        public override void OnPersistenceSet()
        {
            // The base runs first, so Dataset is set when its help file name is written.
            base.OnPersistenceSet();
            Dataset.EnvironmentInformation.HelpFileName.Value = 
                new LocalizedStringValue("PnpbDtm.DeviceModel.Strings",
                "HELPFILE", 
                "f86038af-5573-4726-8b8c-ad142fca349c", "TDOCT-5050__ENG.pdf", 
                "Filename of help file");
        }
    }
}
