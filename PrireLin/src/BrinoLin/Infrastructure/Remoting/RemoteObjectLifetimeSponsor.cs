using System;
using System.Runtime.Remoting.Lifetime;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Infrastructure.Remoting
{
  /// <summary>
  /// This class implements a remote object sponsor which can be used to
  /// easily control the lifetime of a remote object.
  /// </summary>
  public class RemoteObjectLifetimeSponsor : ISponsor
  {
    /// <summary>
    /// Each renewal extends the lease by two minutes as long as this sponsor stays registered.
    /// </summary>
    private static readonly TimeSpan _sponsorTime = TimeSpan.FromMinutes(2);
    private static readonly TimeSpan _finalLeaseTimeAfterUnregister = TimeSpan.FromSeconds(30);
    /// <summary>
    /// One shared sponsor serves all leases; Unregister removes only this instance.
    /// </summary>
    private static readonly RemoteObjectLifetimeSponsor _sponsorInstance = new RemoteObjectLifetimeSponsor();

    /// <summary>
    /// This method is called to register a lease for an object
    /// </summary>
    /// <param name="lease">Object to register</param>
    public static void RegisterSponsor(ILease lease)
    {
      DbC.RequireParameterNotNull(typeof(RemoteObjectLifetimeSponsor), lease);

      // Keeps the object alive until UnregisterSponsor; without it the lease runs out at its
      // default time.
      lease.Register(_sponsorInstance);
    }

    /// <summary>
    /// This method can be called to unregister a sponsoring lease from the remoting object
    /// </summary>
    /// <param name="obj">Object to unregister</param>
    public static void UnregisterSponsor(MarshalByRefObject obj)
    {
      DbC.RequireParameterNotNull(typeof(RemoteObjectLifetimeSponsor), obj);

      ILease lease = System.Runtime.Remoting.RemotingServices.GetLifetimeService(obj) as ILease;
      if (lease != null)
      {
        // Renews before unregistering so the object lives another 30 seconds, giving calls in
        // progress time to finish.
        lease.Renew(_finalLeaseTimeAfterUnregister);
        lease.Unregister(_sponsorInstance);
      }
    }

    /// <summary>
    /// This method is called to renew a lease
    /// </summary>
    /// <param name="lease">Object to renew</param>
    /// <returns>The time by which the lease is renewed.</returns>
    public TimeSpan Renewal(ILease lease)
    {
      return _sponsorTime;
    }
  }
}
