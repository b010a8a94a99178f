/*
 * Container for Profinet address data. Several fields are published under top-level context keys.
 * NameOfStation is derived by a dependency from NameOfStationRaw, and each field carries no
 * constraints.
 */
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet
{

	public class ProfinetAddressContainer : DataObjectContainerBase
	{
		[ConstantLabel("PrireLin.DataObjects.Strings", "Pnio.NameOfStation", "2541439d-88d5-44ed-aec4-3e73729c6421", "Name of Station", "na")]
		[ToplevelContextInformation("ProfinetNameOfStation")]
		[NoConstraints]
		public StringDataObject NameOfStationRaw;

		/// <summary>
		/// Gets its value from NameOfStationRaw through NameOfStationProtocolToUserForwarder; it
		/// shares its label key with the raw field but has its own uuid.
		/// </summary>
		[ConstantLabel("PrireLin.DataObjects.Strings", "Pnio.NameOfStation", "17646927-4649-42b5-a25a-42073d3dd6f6", "Name of Station", "na")]
		[Dependency(typeof(NameOfStationProtocolToUserForwarder), "NameOfStationRaw")]
		[NoConstraints]
		public StringDataObject NameOfStation;

		[NoConstraints]
		[ToplevelContextInformation("ProfinetManufacturerId")]
		public U16DataObject ManufacturerId;

		[NoConstraints]
		[ToplevelContextInformation("ProfinetDeviceTypeId")]
		public U16DataObject DeviceTypeId;

		[NoConstraints]
		[ToplevelContextInformation("ProfinetLocalIndex")]
		public U16DataObject LocalIndex;

		[NoConstraints]
		[ToplevelContextInformation("ProfinetSystemTag")]
		public StringDataObject SystemTag;
	}
}
