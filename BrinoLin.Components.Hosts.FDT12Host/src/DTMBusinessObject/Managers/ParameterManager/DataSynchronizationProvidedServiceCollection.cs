/*
 * Hashtable keyed by service server id that holds DataSynchronizationProvidedService entries, with
 * a typed indexer and an enumerator over the stored values rather than key/value pairs.
 */
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager
{
    internal class DataSynchronizationProvidedServiceCollection : System.Collections.Hashtable
    {
        public override System.Collections.IDictionaryEnumerator GetEnumerator()
        {
            return Values.GetEnumerator() as System.Collections.IDictionaryEnumerator;
        }

        #region Properties

        public DataSynchronizationProvidedService this[int serviceServerId]
        {
            set
            {
                base[serviceServerId] = value;
            }

            get
            {
                // The as cast gives null both for a missing key and for a value of another type,
                // so either case fails the DbC.Ensure check.
                DataSynchronizationProvidedService providedService = base[serviceServerId] as DataSynchronizationProvidedService;
                DbC.Ensure(
                    this,
                    !(providedService == null),
                    "Wrong service server type is received.");

                return providedService;
            }
        }

        #endregion Properties
    }
}
