/*
 * Wraps a MarshalByRefObject in a remoting transparent proxy of a given service type and
 * intercepts every call made through it in OnInvoke. Each call is handed to the target's
 * IRemoteServiceCallProvider together with the target's remote module name and the system-failure
 * client captured when the proxy was created. The constructor is protected, so instances come from
 * the static GetTransparentProxy. ClassCollector.GetService uses that path to wrap service
 * clients.
 */
using System;
using System.Security.Permissions;
using System.Runtime.Remoting.Messaging;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Text;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.Remoting;
using BrinoLin.Services.Infrastructure.Base.SystemFailureService;

namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder
{
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    internal class ModuleServiceProxy
    : BrinoLin.Infrastructure.Remoting.Proxies.ServiceProxyBase
    {
    #region Constructor
        protected ModuleServiceProxy(Type serviceType, MarshalByRefObject targetObject, ISystemFailureClient sysFailClient) 
            :base(serviceType, targetObject)  { _SysFailClient = sysFailClient; }
    #endregion
    #region IServiceProxy

    protected override void OnInvoke(IMethodCallMessage methodCallMessage)
    {
        // Each intercepted call requires the target to implement IRemoteServiceSupport and to
        // expose a non-null call provider; otherwise a precondition fails before anything is
        // invoked.
        IRemoteServiceSupport rs = RealObject as IRemoteServiceSupport;
        DbC.Require(this, rs != null, "Service object doesn't support IRemoteServiceSupport.");
        IRemoteServiceCallProvider provider = rs.RemoteServiceCallProvider;
        DbC.Require(this, provider != null, "Service object doesn't support IRemoteServiceCallProvider.");
        provider.Invoke(RealObject, methodCallMessage, rs.RemoteModuleName, _SysFailClient);
    }

    #endregion
    #region static helpers
    public static object GetTransparentProxy(Type serviceType, MarshalByRefObject targetObject, ISystemFailureClient sysFailClient)
    {
        // The caller never receives the proxy object itself, only the transparent proxy it
        // produces, which the caller casts to the service type.
        ModuleServiceProxy self = new ModuleServiceProxy(serviceType, targetObject, sysFailClient);
        return self.GetTransparentProxy();
    }
    #endregion
    #region class Data
    private readonly ISystemFailureClient _SysFailClient;
    #endregion
    }
}
