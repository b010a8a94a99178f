/*
 * Offline ports built on these classes answer requests for a data access server or a plain or
 * extended subscription server by having the session manager create one for the requesting client.
 * All other service types go to the base port. The generic variant creates its own session of type
 * T, exposes it typed, and needs neither initialization nor required services.
 */
#region Using Directives
using System;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;
using PrireLin.Frameworks.DataObjects.Framework;
#endregion
namespace PrireLin.Frameworks.BaseModules
{
  /// <summary>
  /// <para>A non static port base class with a data access server for clients to operate with</para>
  /// </summary>
  public abstract class DataAccessServerOfflinePortBase : OfflinePortBase
  {
    protected DataAccessServerOfflinePortBase(OfflineSessionBase session) : base(false, session)
    {
    }
    
    protected DataAccessServerOfflinePortBase(bool supportLockDataset, OfflineSessionBase session) : base(supportLockDataset, session)
    {
    }

    protected DataAccessServerOfflinePortBase(bool supportLockDataset, bool onlineOfflineSyncDesired, OfflineSessionBase session) :
      base(supportLockDataset, onlineOfflineSyncDesired, session)
    {
    }

    /// <summary>
    /// Types are compared exactly with ==, so any other requested type falls through to
    /// base.GetService. Clients are cast with as, so a client lacking the matching client interface
    /// reaches the session manager as null.
    /// </summary>
    public override IAbstractServer GetService(Type serviceName, IAbstractClient client)
    {
      DbC.RequireNotDisposed(this, this.IsDisposed);

      if (serviceName == typeof(IDataAccessServer))
      {
        return this.SessionManager.CreateDataAccessServer(client as IDataAccessClient);
      }
      else if (serviceName == typeof(IExtendedBaseSubscriptionServer))
      {
        // Both subscription branches call CreateSubscriptionServer, and the static type of the
        // cast client picks which overload runs.
        return this.SessionManager.CreateSubscriptionServer(
          client as IExtendedBaseSubscriptionClient);
      }
      else if (serviceName == typeof(IBaseSubscriptionServer))
      {
        return this.SessionManager.CreateSubscriptionServer(
          client as IBaseSubscriptionClient);
      }
      else
      {
        return base.GetService(serviceName, client);
      }
    }

  }
  /// <summary>
  /// <para>A non static port base class with a data access server for clients to operate with</para>
  /// </summary>
  public class DataAccessServerOfflinePortBase<T> : DataAccessServerOfflinePortBase where T : OfflineSessionBase
  {
    /// <summary>
    /// Activator.CreateInstance&lt;T&gt;() throws at run time unless T has a public parameterless
    /// constructor. This variant always passes true for supportLockDataset.
    /// </summary>
    public DataAccessServerOfflinePortBase() : base(true, Activator.CreateInstance<T>())
    {
    }

    public new T SessionDataObjectContainer
    {
      get { return base.SessionDataObjectContainer as T; }
    }

    protected override void Initialize()
    {
    }

    protected override void InitializeServicesRequest(RequiredServices requiredServices)
    {
      // Nothing is requested, so service initialization completes at once.
      InitializeServicesResponse();
    }
  }
}
