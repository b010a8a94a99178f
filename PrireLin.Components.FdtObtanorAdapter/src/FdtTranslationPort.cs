/*
 * Provides IFdtCommunicationTranslationServer and requires no services, so Initialize is empty.
 * InitializeServicesRequest only subscribes to deactivation requests and then responds at once.
 * The port holds no state of its own. Each GetService call for the translation server builds a
 * separate FdtTranslator with its own Obtanor document manager.
 */
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService;
using PrireLin.Services.Extensions.Fdt.Communication.TransactionManagementService;
using System;

namespace PrireLin.Components.FdtObtanorAdapter
{
  /// <summary>
  /// The DAM for the FDT translation
  /// </summary>
  [ProvidedService(typeof(IFdtCommunicationTranslationServer), typeof(IFdtCommunicationTranslationClient))]
  public class FdtTranslationPort : DynamicPortBase
  {
    public FdtTranslationPort() : base(false)
    {
    }

    protected override void Initialize()
    {
    }

    protected override void InitializeServicesRequest(RequiredServices requiredServices)
    {
      PortConnectClient.PortDeactivateRequest += PortConnectClient_PortDeactivateRequest;
      InitializeServicesResponse();
    }

    public override IAbstractServer GetService(Type serviceName, IAbstractClient client)
    {
      if (serviceName == typeof(IFdtCommunicationTranslationServer))
      {
        // Every request gets a new translator, and nothing is shared between clients. A client of
        // the wrong type arrives as null through the `as` cast.
        return new FdtTranslator(client as IFdtCommunicationTranslationClient, new FdtObtanorCommDocumentManager());
      }
      return base.GetService(serviceName, client);
    }

    void PortConnectClient_PortDeactivateRequest(int requestId)
    {
      // Deactivation is handed to the base routine with the same request id.
      DeactivateWhenNoRunningCoRoutines(requestId);
    }
  }
}
