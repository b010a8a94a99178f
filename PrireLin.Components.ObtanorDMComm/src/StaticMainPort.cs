/*
 * Declares the main port for device communication over Obtanor. It requires a transaction
 * management server and a messaging server. When asked for its master server, it builds an Obtanor
 * master server with the port's sequence domain and a new error user interaction. The interaction
 * needs its messaging server set before any of its sequences run, and this method does not set it.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;
using PrireLin.Services.Infrastructure.ModuleTimerService;
using PrireLin.Services.ProtocolSpecific.Obtanor;

namespace PrireLin.Components.ObtanorDMComm
{
    /// <summary>
    /// Main port enabling communication with a device via Obtanor
    /// </summary>
    [RequiredService("Default", typeof(ITransactionManagementServer))]
    [RequiredService("Messaging", typeof(IMessagingServer))]
    public class StaticMainPort : DeviceModelCommStaticMainPortBase
    {
      /// <summary>
      /// Each call creates a separate interaction object, so the duplicate-suppression state is
      /// never shared between master server instances.
      /// </summary>
      protected override DMCommMasterServer InstantiateMasterServer()
      {
        var errorUserInteraction = new ObtanorTransactionErrorUserInteraction();
        // SequenceDomain comes from the base port and is the domain in which the master server's
        // sequences run.
        return new ObtanorDMCommMasterServer(SequenceDomain, errorUserInteraction);
      }
    }
}
