using System;
using System.Windows.Forms;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Infrastructure.ApplicationService;

namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder
{
  /// <summary>
  ///  This describes the ExternalServer interface the port exposes
  /// after it has been initialzed.
  /// </summary>
  public interface IPortConnectServer : IDisposable
  {
    /// <summary>
    /// Initialize internal references of the DAMI's port object.
    /// </summary>
    void PortInitializeInternals(
      IStatemachineContribution StatemachineContribution,
      IModuleDataset ModuleDataset,
      object StaticMainPort,
      Control Control,
      IResourceManager ResourceManager,
      System.Collections.IDictionary ModuleConfig,
      string ModuleName,
      string PortInstanceName);

    /// <summary>
    /// Initialize a request for the DAMI's port object.
    /// </summary>
    void PortInitializeRequest(
      int RequestId,
      RequiredServices RequiredServices,
      IApplicationServer ApplicationServer,
      IPortConnectClient PortConnectClient);

    /// <summary>
    /// Returns the client object for the service.
    /// </summary>
    IAbstractClient GetServiceClient(string PortAliasName, Type RequestedService);

    /// <summary>
    /// Get and set the moduleBuilderPortBlackBox.
    /// This reference is needed on some places for internal
    /// actions.
    /// </summary>
    object ModuleBuilderBlackBox
    {
      get;
      set;
    }


    /// <summary>
    /// The SharedIndependentServiceObject associated to the port.
    /// </summary>
    /// <param name="service"></param>
    /// <param name="client"></param>
    /// <returns></returns>
    IAbstractServer GetService(Type service, IAbstractClient client);

    /// <summary>
    /// Called when the ModuleBuilderPortBlackBox handles a SetPersistent request.
    /// </summary>
    void OnPersistenceSet();
  }
}
