/*
 * Exposes the module dataset's top-level tree node to clients through subscription and data access
 * servers. GetService builds a new server on every request, records it in _servers and hands it
 * out, and Dispose disposes each recorded server once. Data access goes through a wrapper that
 * forwards every call to the real server. Around writes, commits and rollbacks, the wrapper
 * switches dirty notification off on the dataset's persistence manager.
 */
#region Using Directives
using System;
using System.Collections;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Implementation;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Licensing.LicensingService;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Frameworks.DataObjects;
using BrinoLin.Frameworks.DeviceApplicationModules;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using DataAccessServiceProvider = PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
#endregion
namespace PrireLin.Frameworks.BaseModules
{
	/// <summary>
	/// <para>Implementation of the <see cref="ParametersPort"/> for S88 Alignment conform dynamically instantiatable FDT ASSEMBLIES</para>
	/// </summary>
  [ProvidedService(typeof(IDataAccessServer), typeof(IDataAccessClient))]
  [ProvidedService(typeof(IBaseSubscriptionServer), typeof(IBaseSubscriptionClient))]
  public sealed class ParametersPort : DeviceModelDynamicPortBase 
	{
    /// <summary>
    /// Holds every server GetService has returned so that they can be disposed. Dispose casts each
    /// element to IDisposable, so anything added here must implement it.
    /// </summary>
    private readonly ArrayList _servers = new ArrayList();

    /// <summary>
    /// <para>Constructor for <see cref="ParametersPort"/></para>
    /// </summary>
    public ParametersPort() : base(false) 
    {
    }

    protected override void Initialize() 
    {
    }

    /// <summary>
    /// No services are required, and the response is given at once, so startup does not wait here.
    /// </summary>
    protected override void InitializeServicesRequest(RequiredServices requiredServices)
    {
      InitializeServicesResponse();
    }

    /// <summary>
    /// Servers are neither shared nor cached, so two requests for one service give two servers. The
    /// client is cast with as, so a client of the wrong interface is set as null.
    /// </summary>
    public override IAbstractServer GetService(Type serviceName, IAbstractClient client) 
    {
      DbC.RequireNotDisposed(this, this.IsDisposed);

      if (serviceName == typeof(IBaseSubscriptionServer)) 
      {
        DataAccessServiceProvider.SubscriptionServer server = new DataAccessServiceProvider.SubscriptionServer(
          ModuleDataset.DataObjectContainer.ToplevelTreenode, null);
        server.SetClient(client as IBaseSubscriptionClient);
        this._servers.Add(server);
        return server;
      }
      else if (serviceName == typeof(IDataAccessServer)) 
      {
        // The raw server is wrapped before it is stored or returned. Clients and Dispose therefore
        // only ever see the wrapper, which ties writes to this dataset's persistence manager.
        DataAccessServiceProvider.DataAccessServer server = new DataAccessServiceProvider.DataAccessServer(null, 
          ModuleDataset.DataObjectContainer.ToplevelTreenode, false, null);
        server.SetClient(client as IDataAccessClient);
        NoDirtyNotificationDataAccessWrapper wrapper =
          new NoDirtyNotificationDataAccessWrapper(server, ModuleDataset.DatasetManager.PersistenceManager);
        this._servers.Add(wrapper);
        return wrapper;
      } 
      else 
      {
        return base.GetService(serviceName, client);
      }
    }

    protected override void Dispose(bool disposing)
    {
      // _disposed makes a second Dispose(true) skip the servers, so none is disposed twice. A call
      // with disposing false touches no servers, and base.Dispose runs every time.
      if (disposing && !this._disposed)
      {
        Log.Debug(this, "Dispose");
        foreach (IDisposable server in this._servers)
        {
          server.Dispose();
        }
        this._disposed = true;
      }
      base.Dispose(disposing);
    }

    // Activation and deactivation have nothing to do; as single-step sequences they finish at once, so the port's
    // activation that waits on them goes on.
    protected internal override void Sequence_ActivatePort(SequenceContext context)
    {
      SingleStepSequence.Execute(context, c => { });
    }

    protected internal override void Sequence_DeactivatePort(SequenceContext context)
    {
      SingleStepSequence.Execute(context, c => { });
    }

    /// <summary>
    /// Sits between the client and the real data access server. Reads, freezes and access mode
    /// changes pass straight through, and only writes, commits and rollbacks are bracketed.
    /// </summary>
    private class NoDirtyNotificationDataAccessWrapper : ServiceBase, IDataAccessServer
    {
      private IDataAccessServer _target;
      private DataAccessServiceProvider.DataObjectPersistenceManager _persistenceManager;

      public NoDirtyNotificationDataAccessWrapper(IDataAccessServer target, 
        DataAccessServiceProvider.DataObjectPersistenceManager persistenceManager)
      {
        this._target = target;
        this._persistenceManager = persistenceManager;
      }

      public void FreezeRequest(int requestId)
      {
        this._target.FreezeRequest(requestId);
      }

      public void WriteDataObjectsRequest(int requestId, WriteRequestData[] writeRequestDatas)
      {
        // Notification is disabled before the call and enabled after it returns, so the change
        // reaches the target without the persistence manager marking the dataset dirty. Commit and
        // rollback follow the same order.
        this._persistenceManager.DisableDirtyNotification();
        this._target.WriteDataObjectsRequest(requestId, writeRequestDatas);
        this._persistenceManager.EnableDirtyNotification();
      }

      public void CommitRequest(int requestId)
      {
        this._persistenceManager.DisableDirtyNotification();
        this._target.CommitRequest(requestId);
        this._persistenceManager.EnableDirtyNotification();
      }

      public void ReadDataObjectsRequest(int requestId, BrinoLin.Services.Application.DataAccess.DataReference[] dataReferences)
      {
        this._target.ReadDataObjectsRequest(requestId, dataReferences);
      }

      public void SetAccessModeRequest(int requestId, DataAccessMode accessMode)
      {
        this._target.SetAccessModeRequest(requestId, accessMode);
      }

      public void RollbackRequest(int requestId)
      {
        this._persistenceManager.DisableDirtyNotification();
        this._target.RollbackRequest(requestId);
        this._persistenceManager.EnableDirtyNotification();
      }

      protected override void Dispose(bool disposing)
      {
        if (disposing)
        {
          // Drops the references to the target and the persistence manager so the wrapper no
          // longer keeps them reachable.
          this._target = null;
          this._persistenceManager = null;
        }
        base.Dispose (disposing);
      }
    }
  }
}
