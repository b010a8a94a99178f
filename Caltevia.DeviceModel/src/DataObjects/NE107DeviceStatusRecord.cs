/*
 * Holds the device part of the NE107 status: an overall state plus memory and device error states,
 * all defaulting to enumeration value 0. NE107StatusRecord writes them from record bytes 1, 15 and
 * 14.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.BaseModules;

namespace Caltevia.DeviceModel.DataObjects
{
	/// <summary>
	/// Represents the overall device status of the NE107 partition within the StatusRecord.
	/// </summary>
	public class NE107DeviceStatusRecord : DataObjectContainerBase
	{
		[ConstantLabel("Caltevia.DeviceModel.Strings", "NE107StatusRecord.Device.OverallStatus.Label", "1e799325-8181-43f7-a32b-168e59425491", "Diagnostic state", ".")]
		[ConstantEnumerationDefault(0)]
		[NoConstraints]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> OverallStatus;

		[ConstantEnumerationDefault(0)]
		[NoConstraints]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> MemoryError;

		/// <summary>
		/// Comes from byte 14, one before MemoryError's byte 15.
		/// </summary>
		[ConstantEnumerationDefault(0)]
		[NoConstraints]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> DeviceError;
	}
}
