/*
 * Provides the FDT communication translation service. Every request for
 * IFdtCommunicationTranslationServer gets a new FdtTranslator, bound to the requesting client and
 * to its own FdtProfinetCommDocumentManager, so translators share no state through this port. The
 * port requires no services, so initialization only subscribes to deactivation and answers at
 * once.
 */
using System;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService;
using PrireLin.Services.Extensions.Fdt.Communication.TransactionManagementService;

namespace PrireLin.Components.FdtProfinetAdapter
{
    /// <summary>
    /// The DAM for the FDT translation of Profinet IO communication documents (a communication DTM's
    /// channel translates its children's FDT documents into Profinet transactions and back).
    /// </summary>
    [ProvidedService(typeof(IFdtCommunicationTranslationServer), typeof(IFdtCommunicationTranslationClient))]
    public class FdtTranslationPort : DynamicPortBase
    {
        public FdtTranslationPort() : base(false)
        {
        }

        /// <summary>
        /// Nothing to build here, because translators are created per request in GetService.
        /// </summary>
        protected override void Initialize()
        {
        }

        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            PortConnectClient.PortDeactivateRequest += PortConnectClient_PortDeactivateRequest;
            // Answered immediately, since there are no required services to wait for.
            InitializeServicesResponse();
        }

        public override IAbstractServer GetService(Type serviceName, IAbstractClient client)
        {
            // Builds a new translator on every call; a client that is not an
            // IFdtCommunicationTranslationClient is passed as null, and other service types fall
            // through to the base.
            if (serviceName == typeof(IFdtCommunicationTranslationServer))
                return new FdtTranslator(client as IFdtCommunicationTranslationClient, new FdtProfinetCommDocumentManager());
            return base.GetService(serviceName, client);
        }

        void PortConnectClient_PortDeactivateRequest(int requestId)
        {
            // The request id is passed unchanged to the base's DeactivateWhenNoRunningCoRoutines.
            DeactivateWhenNoRunningCoRoutines(requestId);
        }
    }
}
