/*
 * Exposes the module lifetime interface as a service object that forwards each request, with its
 * arguments unchanged, to one LifetimeManager. The manager is supplied after construction through
 * SetCollaborators and held in a small wrapper. Until that call, and again after disposal, the
 * wrapper reference is null and any forwarded call throws NullReferenceException. Construction and
 * wiring are internal, so only code in this assembly can create and wire an instance. Disposing
 * this object also disposes the manager it forwards to.
 */
using System;
using System.Collections;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Infrastructure.ApplicationService;
using BrinoLin.Services.Infrastructure.Base.DataPersistencyService;
using BrinoLin.Services.Infrastructure.Base.ModuleInitializationService;
using BrinoLin.Services.Infrastructure.Base.ServiceProvider;
using BrinoLin.Services.Infrastructure.Base.SystemFailureService;
using BrinoLin.Services.Infrastructure.ModuleLifetimeService;

namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.LifetimeManager {
  /// <summary>
  /// Implements the ModuleLifetimeServer interface and relays all calls to the
  /// LifetimeManager.
  /// </summary>
  public class ModuleLifetimeServer :
    ServiceBase,
    IModuleLifetimeServer
  {
    /// <summary>
    /// Null until SetCollaborators runs and again after Dispose(true); every forwarding method
    /// dereferences it without a check.
    /// </summary>
    Collaborators _Collaborators;

    /// <summary>
    /// Holds the manager in a readonly field, so the only way to change the manager is to replace
    /// the whole holder.
    /// </summary>
    class Collaborators {
      public readonly LifetimeManager LifetimeManager;

      public Collaborators(LifetimeManager LifetimeManager) {
        this.LifetimeManager = LifetimeManager;
      }
    }

    internal ModuleLifetimeServer() {}

    /// <summary>
    /// Must run before any request method; calling it again swaps in a new manager without
    /// disposing the earlier one.
    /// </summary>
    internal void SetCollaborators(LifetimeManager LifetimeManager) {
      this._Collaborators = new Collaborators(LifetimeManager);
    }

    #region IModuleLifetimeServer Members

    public void InitializeModuleRequest(
      int RequestId,
      IModuleInitializationClient Client,
      IApplicationServer ApplicationServer,
      string ModuleName,
      string ApplicationId,
      string ApplicationInstanceId,
      IDictionary ModuleConfig,
      IResourceManager resourceManagerInstance) {
      _Collaborators.LifetimeManager.InitializeModuleRequest(RequestId, Client, ApplicationServer,
        ModuleName, ApplicationId, ApplicationInstanceId, ModuleConfig, resourceManagerInstance);
    }

    public void InitializeRequest(int RequestId) {
      _Collaborators.LifetimeManager.InitializeRequest(RequestId);
    }

    public void ReleasePortsRequest(int RequestId) {
      _Collaborators.LifetimeManager.ReleasePortsRequest(RequestId);
    }

    public void ReleaseRequest(int RequestId) {
      _Collaborators.LifetimeManager.ReleaseRequest(RequestId);
    }

    public void ActivateRequest(int RequestId) {
      _Collaborators.LifetimeManager.ActivateRequest(RequestId);
    }

    public void DeactivateRequest(int RequestId) {
      _Collaborators.LifetimeManager.DeactivateRequest(RequestId);
    }

    public void StopRequest(int RequestId) {
      _Collaborators.LifetimeManager.StopRequest(RequestId);
    }

    public void GetPersistentDataRequest(int RequestId) {
      _Collaborators.LifetimeManager.GetPersistentDataRequest(RequestId);
    }

    public void SetDefaultDataRequest(int RequestId) {
      _Collaborators.LifetimeManager.SetDefaultDataRequest(RequestId);
    }

    public void SetPersistentDataRequest(
      int RequestId,
      byte[] Data,
      int DataEncodingVersion,
      int DataEncodingFormat) {
      // The byte array and both encoding numbers pass straight through; nothing at this layer
      // checks the array or the encoding values.
      _Collaborators.LifetimeManager.SetPersistentDataRequest(RequestId, Data, DataEncodingVersion,
        DataEncodingFormat);
    }

    public void ReleaseServiceRequest(int RequestId, int PortId, string RequesterModuleId,
      string PortName, Type ServiceName) {
      _Collaborators.LifetimeManager.ReleaseServiceRequest(RequestId, PortId, RequesterModuleId,
        PortName, ServiceName);
    }

    /// <summary>
    /// Each of the two overloads forwards to the matching LifetimeManager overload; this one
    /// carries no port initialization data.
    /// </summary>
    public void OpenPortRequest(
      int requestId,
      string requesterModuleId,
      string portName) {
      _Collaborators.LifetimeManager.OpenPortRequest(requestId, requesterModuleId, portName);
    }

    public void OpenPortRequest(
      int requestId,
      string requesterModuleId,
      string portName,
      PortInitializationData portInitData) {
      _Collaborators.LifetimeManager.OpenPortRequest(requestId, requesterModuleId, portName, portInitData);
    }

    public void ClosePortRequest(int RequestId, int PortId) {
      _Collaborators.LifetimeManager.ClosePortRequest(RequestId, PortId);
    }

    public void GetServiceRequest(int RequestId, int PortId, string RequesterModuleId,
      string PortName, Type ServiceName, IAbstractClient ServiceClient) {
      _Collaborators.LifetimeManager.GetServiceRequest(RequestId, PortId, RequesterModuleId,
        PortName, ServiceName, ServiceClient);
    }

    #endregion

    #region IDisposable implementation

    /// <summary>
    /// Only the managed path, with disposing true, disposes the manager and drops the reference; a
    /// call with false goes straight to the base.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        _Collaborators.LifetimeManager.Dispose();
        this._Collaborators = null;
      }
      base.Dispose(disposing);
    }

    #endregion

		/// <summary>
		/// Sits outside the IModuleLifetimeServer region but forwards the same way, so it also
		/// needs SetCollaborators to have run first.
		/// </summary>
		public void AbortWorkerThreads() {
			_Collaborators.LifetimeManager.AbortWorkerThreads();
		}
  }
}
