/*
 * Gives each requester a transaction server that sends its traffic through the main port's
 * transaction server, using a DummyParentCommunicationMerger with fixed Obtanor open and close
 * parameters. The port needs no services and finishes initialization at once.
 */
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
using System;

using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;

namespace PrireLin.Components.FdtProtocolSplitter {
    /// <summary>
    /// Offers a transaction server that routes this port's traffic through the main port's parent
    /// connection, wrapped so it behaves as Obtanor communication.
    /// </summary>
    [ProvidedService(typeof(ITransactionManagementServer), typeof(ITransactionManagementClient))]
    public class ObtanorDummyParentCommunicationMergerPort : DynamicPortBase {
        public ObtanorDummyParentCommunicationMergerPort():base(false) { }

        protected override void Initialize(){}

        /// <summary>
        /// There are no required services, so initialization is answered immediately.
        /// </summary>
        protected override void InitializeServicesRequest(RequiredServices requiredServices){
			InitializeServicesResponse();
		}

        public override IAbstractServer GetService(Type serviceName, IAbstractClient client) {
            if (serviceName == typeof(ITransactionManagementServer)) {
                // A new server and merger are built on each call. MainPort must be an
                // FdtProtocolSplitterMainPort; otherwise the as cast yields null and reading
                // TransactionManagementServer throws NullReferenceException.
                return new TransactionManagementServer(SequenceDomain,
                    new DummyParentCommunicationMerger(
                                        (MainPort as FdtProtocolSplitterMainPort).TransactionManagementServer,
                                        new PrireLin.Services.ProtocolSpecific.Obtanor.ObtanorOpenRequestParameters(string.Empty, 0, 0, 5000),
                                        new PrireLin.Services.ProtocolSpecific.Obtanor.ObtanorCloseRequestParameters(0, 0)),
                    client as ITransactionManagementClient);
            }

            // Other service types are resolved by DynamicPortBase.
            return base.GetService(serviceName, client);
        }
    }
}
