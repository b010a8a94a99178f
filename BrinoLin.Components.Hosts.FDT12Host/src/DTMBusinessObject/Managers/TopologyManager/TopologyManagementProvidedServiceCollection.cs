/*
 * Typed wrapper over a Hashtable that stores topology-management provided services under their int
 * service server id.
 */
using System.Collections;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager
{
    internal class TopologyManagementProvidedServiceCollection : Hashtable
    {
        public void Add(int serviceServerId, TopologyManagementProvidedService providedService)
        {
            // Casting the key to object sends the call to Hashtable's own member rather than back
            // into this int overload.
            base.Add((object)serviceServerId, providedService);
        }

        public bool Contains(int serviceServerId)
        {
            return base.Contains((object)serviceServerId);
        }

        public void Remove(int serviceServerId)
        {
            base.Remove((object)serviceServerId);
        }

        public TopologyManagementProvidedService this[int serviceServerId]
        {
            get
            {
                var service = base[(object)serviceServerId] as TopologyManagementProvidedService;
                // Hashtable returns null for an absent key, so this check rejects a missing id as
                // well as a value of another type.
                DbC.Ensure(this, service != null, "Wrong service server type is received.");
                return service;
            }
            set { base[(object)serviceServerId] = value; }
        }
    }
}
