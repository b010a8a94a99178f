using System;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;
using BrinoLin.Services.AbstractService;
namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager
{
/// <summary>
/// <para>The port class 'DataSynchronizationPort' serves as the IDataSynchronizationServer implementation for the BrinoLin visible provided service port 'DataSynchronizationPort'.</para>
/// </summary>
/// <remarks>
/// <para>The developer can edit any part in this file to implement the fully functional behaviour of the host element.</para>
/// </remarks>
[ProvidedServiceAttribute(typeof (IDataSynchronizationServer), typeof (IDataSynchronizationClient))]
public class DataSynchronizationPort : DynamicPortBase
{
    private IDataSynchronizationServer _DataSynchronizationService;
    private int _DataSynchronizationConnectionID;
    private DTMBusinessObjectFactory _DTMBusinessObjectFactory;

  public DataSynchronizationPort()
    : base(false)
  {
  }

  /// <summary>
  /// Releases all resources used by this instance.
  /// </summary>
  /// <param name="disposing">False if called by the finalizer.</param>
  protected override void Dispose(bool disposing)
  {
    // Releases the connection registered in GetService under this ID; if GetService never ran for
    // IDataSynchronizationServer, the ID is still zero.
    _DTMBusinessObjectFactory.ParameterManager.ReleaseProvidedServer(_DataSynchronizationConnectionID);
    base.Dispose(disposing);
  }

  protected override void Initialize()
  {
  }

    protected override void InitializeServicesRequest(RequiredServices requiredServices)
    {
// The factory must be set here before GetService or Dispose run, since both dereference it without
// a check.
_DTMBusinessObjectFactory = requiredServices.GetModuleData() as DTMBusinessObjectFactory;
        base.InitializeServicesResponse();
    }

  public override IAbstractServer GetService(Type serviceName, IAbstractClient client)
  {
    if (serviceName == typeof (IDataSynchronizationServer))
    {
      // Each request for IDataSynchronizationServer fetches the parameter manager's server again
      // and overwrites the stored connection ID, so only the latest connection is released on
      // dispose.
      _DataSynchronizationService = (_DTMBusinessObjectFactory.ParameterManager.GetProvidedServer("DataSynchronizationPort", typeof (IDataSynchronizationServer)) as IDataSynchronizationServer);
       DbC.RequireMemberNotNull(this, _DataSynchronizationService);
       // Registers the requesting client with the server and yields the connection ID that Dispose
       // hands back to the parameter manager.
       _DTMBusinessObjectFactory.ParameterManager.InitializeProvidedServer("DataSynchronizationPort", typeof (IDataSynchronizationServer), _DataSynchronizationService, client as IDataSynchronizationClient, out _DataSynchronizationConnectionID);
      return _DataSynchronizationService;
    }
    // Any other service type falls through to the base port.
    return base.GetService(serviceName, client);
  }
}
}
