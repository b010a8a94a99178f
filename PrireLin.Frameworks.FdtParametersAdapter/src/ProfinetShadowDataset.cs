/*
 * Declares a Profinet dataset's data objects as public fields. Tag, NameOfStation and the network
 * settings carry PersistentAttribute, with defaults for IpAddress and SubnetMask. The remaining
 * fields lack it and get their initial values from ProfinetDataset.Init.
 */
using BrinoLin.Frameworks.BasicDataObjects;

namespace PrireLin.Frameworks.FdtParametersAdapter
{
	public class ProfinetShadowDataset : BasicDataObjectContainerBase
	{
		[PersistentAttribute()]
		public StringDataObject Tag;
		[PersistentAttribute()]
		public StringDataObject NameOfStation;
		[PersistentAttribute()]
		public BooleanDataObject DynIpAddress;
		public BooleanDataObject ExtAddrSupported;
		[PersistentAttribute(), StringDefaultAttribute("0.0.0.0")]
		public StringDataObject IpAddress;
		[PersistentAttribute(), StringDefaultAttribute("255.255.255.255")]
		public StringDataObject SubnetMask;
		[PersistentAttribute()]
		public StringDataObject Gateway;
		[PersistentAttribute()]
		public StringDataObject MacAddress;
		public U16DataObject LocalIndex;
		public U16DataObject DeviceTypeId;
		public U16DataObject ManufacturerId;
		public StringDataObject SystemTag;
		public StringDataObject DeviceName;
		public StringDataObject ManufacturerName;
	}
}
