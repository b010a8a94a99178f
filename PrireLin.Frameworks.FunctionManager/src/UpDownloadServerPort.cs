/*
 * Port that owns an UpDownloadServer, connects it to the function execution service it requires
 * under the alias FunctionManager, and offers it as the upload/download service. Initialize must
 * create the server before InitializeServicesRequest or GetService run, since both use _server.
 * Deactivation requests are held back until no co-routines are running.
 */
using System;

using BrinoLin.Services;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.UserInteraction;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.UploadDownloadService;

using BrinoLin.Frameworks.DeviceApplicationModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;

namespace PrireLin.Frameworks.FunctionManager
{
  [RequiredService("FunctionManager", typeof (IFunctionExecutionServer))]
  [ProvidedService(typeof (IUploadDownloadServer), typeof (IUploadDownloadClient))]
  public sealed class UpDownloadServerPort:DynamicPortBase
  {
    private UpDownloadServer _server;
    // Constructor
    public UpDownloadServerPort():base(false)
    {
    }
    // Methods
    protected override void Initialize()
    {
      // The server runs in the port's own sequence domain.
      this._server = new UpDownloadServer(this.SequenceDomain);
    }
    protected override void InitializeServicesRequest(RequiredServices requiredServices)
    {
      // The as cast gives null if the service is not an IFunctionExecutionServer, and that null is
      // passed on.
      IFunctionExecutionServer functionexecutionserver = requiredServices.GetService("FunctionManager", typeof (IFunctionExecutionServer)) as IFunctionExecutionServer;
      this._server.SetFunctionExecutionServer(functionexecutionserver);
      // Reports completion only after the server holds its execution service.
      this.InitializeServicesResponse();
    }
    protected override void InitializeServicesInternal(RequiredServices requiredServices)
    {
      this.PortConnectClient.PortDeactivateRequest += new StateChangeRequestDelegate(this.PortConnectClient_PortDeactivateRequest);
      base.InitializeServicesInternal(requiredServices);
    }
    private void PortConnectClient_PortDeactivateRequest(int RequestId)
    {
      // The same request id is passed on, so the deferred deactivation answers the original
      // request.
      this.DeactivateWhenNoRunningCoRoutines(RequestId);
    }
    public override IAbstractClient GetServiceClient(string portAliasName, System.Type requestedService)
    {
      // Both alias and type must match; other requests fall through to the base.
      if ((portAliasName == "FunctionManager") && (requestedService == typeof (IFunctionExecutionServer)))
      {
        return this._server.GetClient();
      }
      return base.GetServiceClient(portAliasName, requestedService);
    }
    public override IAbstractServer GetService(System.Type serviceName, IAbstractClient client)
    {
      if (serviceName == typeof (IUploadDownloadServer))
      {
        // The cast yields null for a client that is not an IUploadDownloadClient; every caller
        // receives this same server instance.
        this._server.SetClient(client as IUploadDownloadClient);
        return this._server;
      }
      return base.GetService(serviceName, client);
    }
  }
}
