/*
 * Mirrors the FDT-to-Obtanor port for the opposite direction. A ProtocolToFdtTransactionProxy sits
 * between clients of ITransactionManagementServer and a downstream server looked up under the FDT
 * alias. Initialize must run first: it creates the proxy that GetService and GetServiceClient
 * assert is non-null. InitializeServicesRequest fetches the downstream server, gives it to the
 * proxy and calls InitializeServicesResponse. Clients requesting the server are each added to the
 * one proxy. A request for the downstream alias gets the proxy's own client back.
 */
using System;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Extensions.Fdt.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;

namespace PrireLin.Components.FdtObtanorAdapter
{
  /// <summary>
  /// The DAM for the FDT side
  /// </summary>
  [OptionallyRequiredService(FdtTransactionManagementServerPortAlias, typeof(ITransactionManagementServer))]
  [ProvidedService(typeof(ITransactionManagementServer), typeof(ITransactionManagementClient))]
  public class ObtanorToFdtPort : DynamicPortBase
  {
    /// <summary>
    /// This one constant keeps the attribute, the lookup and the GetServiceClient check in step.
    /// </summary>
    public const string FdtTransactionManagementServerPortAlias = "FdtTransactionManagementServer";

    /// <summary>
    /// Set only in Initialize and shared by all clients added in GetService.
    /// </summary>
    ProtocolToFdtTransactionProxy _commAdapter;

    public ObtanorToFdtPort() : base(false)
    {
    }

    protected override void Initialize()
    {
      // Same document manager type as the FDT-to-Obtanor port, so both directions use one XML
      // format; the extra flag is passed as true here.
      _commAdapter = new ProtocolToFdtTransactionProxy(SequenceDomain, new FdtObtanorCommDocumentManager(), true);
    }

    protected override void InitializeServicesRequest(RequiredServices requiredServices)
    {
      // Hooks deactivation requests to the handler at the end of the class.
      PortConnectClient.PortDeactivateRequest += PortConnectClient_PortDeactivateRequest;

      // get down transaction managment server - required!
      var transactionManagement = requiredServices.GetService(FdtTransactionManagementServerPortAlias, typeof(ITransactionManagementServer)) as ITransactionManagementServer;
      // A missing or wrongly typed service becomes null through `as` and fails this assertion,
      // despite the optional attribute.
      DbC.Assert(this, transactionManagement != null, "Didn't get FDT transaction server");

      // The proxy is given its downstream server before the response is sent.
      _commAdapter.SetNextTransactionServer(transactionManagement);
      InitializeServicesResponse();
    }

    public override IAbstractServer GetService(Type serviceName, IAbstractClient client)
    {
      if (serviceName == typeof(ITransactionManagementServer))
      {
        DbC.RequireMemberNotNull(this, _commAdapter);
        // Each call adds another client to the same proxy. A client of the wrong type is passed as
        // null.
        return _commAdapter.AddClient(client as ITransactionManagementClient);
      }
      return base.GetService(serviceName, client);
    }

    public override IAbstractClient GetServiceClient(string PortAliasName, Type RequestedService)
    {
      DbC.RequireMemberNotNull(this, _commAdapter);
      DbC.RequireParameterNotNull(this, RequestedService);

      // Only this exact alias and type pair is answered here; everything else goes to the base
      // class.
      if (PortAliasName == FdtTransactionManagementServerPortAlias && RequestedService == typeof(ITransactionManagementServer))
      {
        // The object returned is the proxy's client, not a new one made by the port.
        return _commAdapter.GetTransactionManagementClient();
      }
      return base.GetServiceClient(PortAliasName, RequestedService);
    }

    void PortConnectClient_PortDeactivateRequest(int requestId)
    {
      DeactivateWhenNoRunningCoRoutines(requestId);
    }
  }
}
