/*
 * Hashtable of transaction-management provided services keyed by integer service-server
 * identifiers, with typed members that hide the base ones for int keys.
 */
using System.Collections;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication
{
	internal class TransactionManagementProvidedServiceCollection : Hashtable
	{
		public void Add(int serviceServerId, TransactionManagementProvidedService providedService)
		{
			// Hashtable.Add throws ArgumentException when the identifier is already present.
			base.Add(serviceServerId, providedService);
		}
		public new bool Contains(int serviceServerId)
		{
			return base.Contains(serviceServerId);
		}
		public new void Remove(int serviceServerId)
		{
			base.Remove(serviceServerId);
		}
		public new TransactionManagementProvidedService this[int serviceServerId]
		{
			set { base[serviceServerId] = value; }
			get
			{
				// For a missing identifier the base indexer returns null, so the Ensure check
				// fails just as it does for a value of another type.
				TransactionManagementProvidedService transactionManagementProvidedService = base[serviceServerId] as TransactionManagementProvidedService;
				DbC.Ensure(this, transactionManagementProvidedService != null, "Wrong service server type is received.");
				return transactionManagementProvidedService;
			}
		}
	}
}
