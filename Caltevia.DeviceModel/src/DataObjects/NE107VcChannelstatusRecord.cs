/*
 * Holds the NE107 status of one VC channel: an overall state, valve and sensor A/B lead-break and
 * short-circuit states, mechanical and timing states, and five combined states. NE107StatusRecord
 * writes the raw fields from one 13-byte block and computes the combined ones from them.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.BaseModules;

namespace Caltevia.DeviceModel.DataObjects
{
	/// <summary>
	/// Represents Status messages for channels of type VcChannel.
	/// </summary>
	public class NE107VcChannelStatusRecord : DataObjectContainerBase
	{

		[ConstantEnumerationDefault(0)]
		[NoConstraints]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "NE107StatusRecord.VcChannel.OverallStatus.Label", "91ec866d-ebf5-4760-8fba-2e3e5c838748", "Diagnostic state", ".")]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> OverallStatus;

		/// <summary>
		/// First of the 13 block bytes, which follow the order of these fields with the combined
		/// states left out; bi channels with index modulo 3 equal to 0 read this byte and the next.
		/// </summary>
		[ConstantEnumerationDefault(0)]
		[NoConstraints]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> ValveLeadBreak;

		[ConstantEnumerationDefault(0)]
		[NoConstraints]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> ValveShortCircuit;

		/// <summary>
		/// Not read from a byte: set to the larger of ValveLeadBreak and ValveShortCircuit.
		/// </summary>
		[ConstantEnumerationDefault(0)]
		[NoConstraints]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> ValveConnectionError;

		[ConstantEnumerationDefault(0)]
		[NoConstraints]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> SensorALeadBreak;

		[ConstantEnumerationDefault(0)]
		[NoConstraints]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> SensorAShortCircuit;

		/// <summary>
		/// Set to the larger of SensorALeadBreak and SensorAShortCircuit.
		/// </summary>
		[ConstantEnumerationDefault(0)]
		[NoConstraints]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> SensorAConnectionError;

		[ConstantEnumerationDefault(0)]
		[NoConstraints]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> SensorBLeadBreak;

		[ConstantEnumerationDefault(0)]
		[NoConstraints]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> SensorBShortCircuit;

		/// <summary>
		/// Set to the larger of SensorBLeadBreak and SensorBShortCircuit.
		/// </summary>
		[ConstantEnumerationDefault(0)]
		[NoConstraints]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> SensorBConnectionError;

		[ConstantEnumerationDefault(0)]
		[NoConstraints]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> ValveMechBlocked;

		[ConstantEnumerationDefault(0)]
		[NoConstraints]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> ValvePositionMismatch;

		/// <summary>
		/// Set to the larger of ValveMechBlocked and ValvePositionMismatch.
		/// </summary>
		[ConstantEnumerationDefault(0)]
		[NoConstraints]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> ValveMechError;

		/// <summary>
		/// Block byte 8; unlike the neighbouring states it feeds no combined state.
		/// </summary>
		[ConstantEnumerationDefault(0)]
		[NoConstraints]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> ValveTravelCountLimitExceeded;

		[ConstantEnumerationDefault(0)]
		[NoConstraints]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> ValveBreakTimeOpenCloseExceeded;

		[ConstantEnumerationDefault(0)]
		[NoConstraints]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> ValveBreakTimeCloseOpenExceeded;

		[ConstantEnumerationDefault(0)]
		[NoConstraints]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> ValveTravelTimeOpenCloseExceeded;

		[ConstantEnumerationDefault(0)]
		[NoConstraints]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> ValveTravelTimeCloseOpenExceeded;

		/// <summary>
		/// Set to the largest of the two break-time and two travel-time states, block bytes 9 to
		/// 12.
		/// </summary>
		[ConstantEnumerationDefault(0)]
		[NoConstraints]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> ValveMechWarning;
	}
}
