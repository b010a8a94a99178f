/*
 * Int-keyed Hashtable wrapper that holds progress information provided services by id.
 */
using System.Collections;
using BrinoLin.Services.Application.UserInteraction.ProgressInformationService;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.UserInteractionManager
{
    internal class ProgressInformationProvidedServiceCollection : Hashtable
    {
        internal void Add(int id, ProgressInformationProvidedService element)
        {
            // The object cast selects Hashtable.Add and keeps this overload from calling itself.
            Add((object)id, element);
        }

        internal bool Contains(int id)
        {
            return Contains((object)id);
        }

        internal void Remove(int id)
        {
            Remove((object)id);
        }

        internal ProgressInformationProvidedService this[int serviceServerId]
        {
            // Returns null for a missing id or for a value of another type, without any contract
            // check.
            get { return this[(object)serviceServerId] as ProgressInformationProvidedService; }
            set { this[(object)serviceServerId] = value; }
        }
    }
}
