/*
 * Tracks service objects per port id, so that all of a port's services can be disposed together.
 * Add creates a port's list on first use, and DisposeServices removes that list and disposes every
 * entry in it.
 */
using System.Collections.Generic;
using BrinoLin.Services.Implementation;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Components.DeviceApplicationServer.ModuleLifetimeClient
{
    /// <summary>
    /// This class helps to implement the interface ModuleLifetimeService
    /// </summary>
    internal class ServiceContainer
    {
        public void Add(int portId, ServiceBase obj)
        {
            
            List<ServiceBase> clientList;
            if (!this._portIdsToClientList.TryGetValue(portId, out clientList))
            {
                clientList = new List<ServiceBase>();
                this._portIdsToClientList.Add(portId, clientList);
            }
            clientList.Add(obj);
        }

        /// <summary>
        /// The entry is removed before disposing, so a second call for the same port, or a port
        /// never added, only logs. An object added twice is disposed twice.
        /// </summary>
        public void DisposeServices(int portId)
        {
            Log.Info(this, "DisposeServices: PortId: " + portId);
            List<ServiceBase> clientList;
            if (this._portIdsToClientList.TryGetValue(portId, out clientList))
            {
                this._portIdsToClientList.Remove(portId);
                foreach(ServiceBase client in clientList)
                {
                    client.Dispose();
                }
            }
        }

        private readonly Dictionary<int, List<ServiceBase>> _portIdsToClientList = new Dictionary<int, List<ServiceBase>>();
       
    }
}
