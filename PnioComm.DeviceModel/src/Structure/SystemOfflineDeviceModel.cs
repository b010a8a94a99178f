/*
 * Offline device model data that holds a tag string and a 32-bit topology-changed value, neither
 * of which has constraints.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.DefaultTrees;

namespace PnioComm.DeviceModel.Structure
{
	public class SystemOfflineDeviceModel : OfflineDeviceModelBase
	{
		[NoConstraints]
		public StringDataObject Tag;

		[NoConstraints]
		public U32DataObject TopologyChanged;

		public SystemOfflineDeviceModel()
		{
		}
	}
}
