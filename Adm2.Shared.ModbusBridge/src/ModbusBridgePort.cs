/*
 * Connects transaction management clients to a parent device model communication server through a
 * single ModbusBridge instance, which the port exposes as its provided server. Initialize creates
 * the bridge, so it must run before InitializeServicesRequest hands the bridge its parent or
 * GetService and GetServiceClient reach it. Deactivation requests are routed to the base class's
 * co-routine-aware deactivation.
 */
using System;
using BrinoLin.Frameworks.DeviceApplicationModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;

using BrinoLin.Services.Application;

using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.AbstractService;



using PrireLin;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;

namespace Adm2.Shared.ModbusBridge
{
    [ProvidedService(typeof(ITransactionManagementServer), typeof(ITransactionManagementClient))]
    [RequiredService(ModbusBridgePort.ParentCommPortAlias, typeof(IDeviceModelCommunicationServer))]
    public class ModbusBridgePort : DynamicPortBase
    {
        #region constant
        public const String ParentCommPortAlias = "ParentTransactionServer";
        #endregion

        #region implementation
        private ModbusBridge _bridge;
        public ModbusBridgePort() : base(false) 
        {
        }
        protected override void Initialize() => _bridge = new ModbusBridge(SequenceDomain);
        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            // The handler is attached before InitializeServicesResponse, so deactivation requests
            // are handled once services are initialized.
            base.PortConnectClient.PortDeactivateRequest += new StateChangeRequestDelegate(PortConnectClient_PortDeactivateRequest);
            // The as cast gives null to SetParent if the resolved service is not an
            // IDeviceModelCommunicationServer.
            _bridge.SetParent(requiredServices.GetService(ParentCommPortAlias, typeof(IDeviceModelCommunicationServer)) as IDeviceModelCommunicationServer);
            base.InitializeServicesResponse();
        }
        public override IAbstractServer GetService(Type serviceName, IAbstractClient client)
        {
            if (serviceName == typeof(ITransactionManagementServer))
            {
                // Each request for the transaction server passes its client to the bridge and
                // returns that same bridge.
                _bridge.SetClient(client as ITransactionManagementClient);
                return _bridge;
            }
            return base.GetService(serviceName, client);
        }
        public override IAbstractClient GetServiceClient(String portAliasName, Type requestedService)
        {
            // Both alias and type must match, so the parent server gets the bridge's client
            // instead of a default one.
            if ((portAliasName == ParentCommPortAlias) && (requestedService == typeof(IDeviceModelCommunicationServer)))
                return _bridge.GetClient();
            return base.GetServiceClient(portAliasName, requestedService);
        }
        private void PortConnectClient_PortDeactivateRequest(int requestId)=>base.DeactivateWhenNoRunningCoRoutines(requestId);
        #endregion
    }
}
