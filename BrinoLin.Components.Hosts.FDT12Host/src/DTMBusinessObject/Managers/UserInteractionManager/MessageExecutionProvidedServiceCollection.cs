/*
 * Stores MessageExecutionProvidedService objects in a Hashtable keyed by a server id. The int
 * overloads hide the base members and box the key. Add throws on a duplicate id, and Remove
 * ignores an id that is not present.
 */
using System;
using System.Collections;

using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.UserInteractionManager
{
    class MessageExecutionProvidedServiceCollection : Hashtable
    {

        public void Add(int serviceServerId, MessageExecutionProvidedService providedService)
        {
            base.Add(serviceServerId, providedService);
        }

        public bool Contains(int serviceServerId)
        {
            return base.Contains(serviceServerId);
        }

        public void Remove(int serviceServerId)
        {
            base.Remove(serviceServerId);
        }

        public MessageExecutionProvidedService this[int serviceServerId]
        {
            get
            {
                // A missing id also yields null from Hashtable, so both an absent key and a stored
                // value of another type fail the Ensure check below.
                MessageExecutionProvidedService providedService = base[serviceServerId] as MessageExecutionProvidedService;

                DbC.Ensure(this, providedService != null, "Wrong service server type is received.");

                return providedService;
            }
            set
            {
                // The setter adds or replaces without a type check beyond the parameter type. A
                // stored null is rejected only when it is read back.
                base[serviceServerId] = value;
            }
        }
    }
}
