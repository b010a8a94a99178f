using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
	/// <summary>
	/// Obtanor model, with the address and the sync record added to the common offline model.
	/// </summary>
	public class ObtanorOfflineDeviceModelBase : DefaultTrees.OfflineDeviceModelBase
	{
		public ObtanorAddressContainer ObtanorAddress;

		public ObtanorOnlineOfflineDatasetSyncContainer OnlineOfflineDatasetSync;		
	}
}
