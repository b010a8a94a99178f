using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects.DataObjects;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using PrireLin.Services.Application.DataAccess;
using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using Caltevia.DeviceModel.DataObjects;
using Caltevia.DeviceModel.Structure;

namespace Caltevia.DeviceModel
{
    /// <summary>
    /// Clients bind to these data access and subscription interfaces, which are served from the
    /// online session.
    /// </summary>
    [ProvidedService(typeof(IDataAccessServer), typeof(IDataAccessClient))]
    [ProvidedService(typeof(IExtendedBaseSubscriptionServer), typeof(IExtendedBaseSubscriptionClient))]    
    [RequiredService("DataSync", typeof(IDataSynchronizationServer))]
    public class OnlineGuiPort : DataAccessServerOnlinePortBase
    {
        /// <summary>
        /// Subclasses choose dataset locking and the session. The second base argument is always
        /// false here.
        /// </summary>
        protected OnlineGuiPort(bool lockDataset, OnlineSessionBase session)
            : base(lockDataset, false, session) { }

        /// <summary>
        /// The default constructor locks the dataset and gives each port its own new
        /// SystemOnlineSession.
        /// </summary>
        public OnlineGuiPort()
            : base(true, new SystemOnlineSession()) { }

        protected override void Initialize()
        {
        }

        /// <summary>
        /// The response is sent immediately without requesting DataSync, so initialization never
        /// waits on it.
        /// </summary>
        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            InitializeServicesResponse();
        }

        /// <summary>
        /// This method is used to retrieve online values from device. After this sequence you can see
        /// online values in userinterface.
        /// </summary>
        /// <param name="context">Context is only needed for internal SequenceProcessing</param>		
        protected override void Sequence_ActivateOnlinePort(SequenceContext context)
        {
            SingleStepSequence.Execute(context, c => { });
        }

        /// <summary>
        /// This function can be used to disconnect from device. It marks the transducer blocks
        /// as closing their GUI port.
        /// </summary>
        /// <param name="context">Context is only needed for internal SequenceProcessing</param>		
        protected override void Sequence_DeactivateOnlinePort(SequenceContext context)
        {
            SingleStepSequence.Execute(context, c => DeactivateOnlinePort());
        }

        private void DeactivateOnlinePort()
        {
            // MainPort must be a StaticMainPort. Otherwise the as-cast yields null and this access
            // throws.
            var vcTransducerBlocks = (MainPort as StaticMainPort).OnlineDeviceModel.VCTransducerBlock;
            // Flagging every transducer block lets each one know its GUI port is going away before
            // the disconnect completes.
            foreach (VCTransducerBlockOnline vcTransducerBlock in vcTransducerBlocks)
                vcTransducerBlock.GuiPortClosing = true;
        }
    }
}
