/*
 * Offline device model that adds two fields to the common base: an FFAddressContainer and an FF
 * online/offline sync container.
 */
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.FF
{
	public class FFOfflineDeviceModelBase : DefaultTrees.OfflineDeviceModelBase
	{
		public FFAddressContainer FFAddress;

		public FFOnlineOfflineDatasetSyncContainer	OnlineOfflineDatasetSync;
	}
}
