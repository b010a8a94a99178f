using System;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet;
using PrireLin.Services.Application.CommunicationSystemInformation.ModuleEnumerationService;
using PrireLin.Services.Application.DeviceInformation.EquipmentIdentificationService;

namespace Calveto.Dortador.DeviceModel
{
    using Structure;
    using CoDIA;
    using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic;
    using BrinoLin.Infrastructure.Logging;
    using BrinoLin.Services.Application.Communication.CommunicationPortInformationService;
    using BrinoLin.Services.Application.Communication.TransactionManagementService;
    using BrinoLin.Services.Application.DataAccess.DataAccessService;
    using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
    using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
    using PrireLin.Frameworks.DataObjects;
    using PrireLin.Frameworks.DataObjects.DefaultTrees;
    using PrireLin.Frameworks.DataObjects.ProtocolSpecific;
    using PrireLin.Services.Application.DeviceInformation.GsdManagementService;
    using PrireLin.Services.Application.DeviceInformation.PredefinedChannelInformationService;
    using PrireLin.Services.Application.Modeling.ExtendedModelingService;
    using PrireLin.Services.Extension.Flowmeter.FlowAveragingService;
    using PrireLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
    using PrireLin.Services.Application.CommunicationSystemInformation.CommunicationSystemInformationService;
    using PrireLin.Services.Application.Platform.ModelDataObjectRepositoryService;

    /// <summary>
    /// Offline port that hands transaction management requests on to the Profinet bridge owned by
    /// the main port.
    /// </summary>
    [ProvidedService(typeof(ITransactionManagementServer), typeof(ITransactionManagementClient))]
    public class ProfinetBridgePort : OfflinePortBase
    {
        /// <summary>
        /// Passes false, true and a Profinet offline session to the base; ObtanorBridgePort passes
        /// the same values.
        /// </summary>
        public ProfinetBridgePort()
            : base(false, true, new ProfinetOfflineSessionBase())
        {
        }

        protected override void Initialize()
        {
        }

        /// <summary>
        /// No services are requested, so the response is sent at once; without it service
        /// initialization would not complete.
        /// </summary>
        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            base.InitializeServicesResponse();
        }

        /// <summary>
        /// Only ITransactionManagementServer goes to the bridge; every other service type falls
        /// through to the base port.
        /// </summary>
        public override BrinoLin.Services.AbstractService.IAbstractServer GetService(Type serviceName, BrinoLin.Services.AbstractService.IAbstractClient client)
        {
            // The cast with "as" gives null if MainPort is not a StaticMainPort, and the call then
            // throws a NullReferenceException, so this port must sit under a StaticMainPort.
            if (serviceName == typeof(ITransactionManagementServer))
                return ((MainPort as StaticMainPort).GetProfinetBridge(client as ITransactionManagementClient));


            return base.GetService(serviceName, client);
        }

        /// <summary>
        /// Offline activation and deactivation need no work here; registration with the main port
        /// happens in the port sequences below.
        /// </summary>
        protected override void Sequence_ActivateOfflinePort(SequenceContext context)
        {
        }

        protected override void Sequence_DeactivateOfflinePort(SequenceContext context)
        {
        }

        /// <summary>
        /// The base port is activated before the port registers with the main port, so the main
        /// port only ever sees a port that is already active.
        /// </summary>
        protected override void Sequence_ActivatePort(SequenceContext context)
        {
            Log.Debug(this, "Sequence_ActivatePort");
            base.Sequence_ActivatePort(context.NewChild());
            // Each Yield lets the child sequence started just before it run to completion before
            // the next step begins.
            context.Yield();

            MainPort.Sequence_AddCommunicationPort(context.NewChild(), this);
            context.Yield();
        }

        /// <summary>
        /// Steps run in the reverse order of activation: the port leaves the main port first, then
        /// the base port is deactivated, so the main port never holds a port that is inactive.
        /// </summary>
        protected override void Sequence_DeactivatePort(SequenceContext context)
        {
            Log.Debug(this, "Sequence_DeactivatePort");
            MainPort.Sequence_RemoveCommunicationPort(context.NewChild(), this);
            context.Yield();

            base.Sequence_DeactivatePort(context.NewChild());
            context.Yield();
        }
    }
}
namespace Calveto.Dortador.DeviceModel {
    using Structure;
    using CoDIA;
    using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic;
    using BrinoLin.Infrastructure.Logging;
    using BrinoLin.Services.Application.Communication.CommunicationPortInformationService;
    using BrinoLin.Services.Application.Communication.TransactionManagementService;
    using BrinoLin.Services.Application.DataAccess.DataAccessService;
    using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
    using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
    using PrireLin.Frameworks.DataObjects;
    using PrireLin.Frameworks.DataObjects.DefaultTrees;
    using PrireLin.Frameworks.DataObjects.ProtocolSpecific;
    using PrireLin.Services.Application.DeviceInformation.EquipmentIdentificationService;
    using PrireLin.Services.Application.DeviceInformation.GsdManagementService;
    using PrireLin.Services.Application.DeviceInformation.PredefinedChannelInformationService;
    using PrireLin.Services.Application.Modeling.ExtendedModelingService;
    using PrireLin.Services.Extension.Flowmeter.FlowAveragingService;
    using PrireLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
    using PrireLin.Services.Application.Platform.ModelDataObjectRepositoryService;
    using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet;
    using PrireLin.Services.Application.CommunicationSystemInformation.ModuleEnumerationService;
    using PrireLin.Services.Application.CommunicationSystemInformation.CommunicationSystemInformationService;

    /// <summary>
    /// Same as ProfinetBridgePort, except that transactions go to the Obtanor bridge; it still
    /// uses a Profinet offline session.
    /// </summary>
    [ProvidedService(typeof(ITransactionManagementServer), typeof(ITransactionManagementClient))]
    public class ObtanorBridgePort : OfflinePortBase
    {
        public ObtanorBridgePort()
            : base(false, true, new ProfinetOfflineSessionBase())
        {
        }

        protected override void Initialize()
        {
        }

        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            base.InitializeServicesResponse();
        }

        public override BrinoLin.Services.AbstractService.IAbstractServer GetService(Type serviceName, BrinoLin.Services.AbstractService.IAbstractClient client)
        {
            // As with the Profinet port, MainPort must be a StaticMainPort or this line throws.
            if (serviceName == typeof(ITransactionManagementServer))
                return ((MainPort as StaticMainPort).GetObtanorBridge(client as ITransactionManagementClient));


            return base.GetService(serviceName, client);
        }

        protected override void Sequence_ActivateOfflinePort(SequenceContext context)
        {
        }

        protected override void Sequence_DeactivateOfflinePort(SequenceContext context)
        {
        }

        /// <summary>
        /// The base port is activated before the port registers with the main port, the same order
        /// as the Profinet port.
        /// </summary>
        protected override void Sequence_ActivatePort(SequenceContext context)
        {
            Log.Debug(this, "Sequence_ActivatePort");
            base.Sequence_ActivatePort(context.NewChild());
            context.Yield();

            MainPort.Sequence_AddCommunicationPort(context.NewChild(), this);
            context.Yield();
        }

        /// <summary>
        /// The port leaves the main port before the base port is deactivated, so removal runs in
        /// the reverse order of activation.
        /// </summary>
        protected override void Sequence_DeactivatePort(SequenceContext context)
        {
            Log.Debug(this, "Sequence_DeactivatePort");
            MainPort.Sequence_RemoveCommunicationPort(context.NewChild(), this);
            context.Yield();

            base.Sequence_DeactivatePort(context.NewChild());
            context.Yield();
        }
    }
}
