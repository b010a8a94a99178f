/*
 * Holds the NE107 status of one bi channel: an overall state, lead-break and short-circuit states,
 * and a connection error, all defaulting to enumeration value 0. NE107StatusRecord fills every
 * field from its raw status bytes.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.BaseModules;

namespace Caltevia.DeviceModel.DataObjects
{
	/// <summary>
	/// Represents Status messages for channels of type bichannel.
	/// </summary>
	public class NE107BiChannelStatusRecord : DataObjectContainerBase
	{

		[ConstantEnumerationDefault(0)]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "NE107StatusRecord.BiChannel.OverallStatus.Label", "8ce15d83-b808-44ea-8ee4-37e94e8e23bb", "Diagnostic state", ".")]
		[NoConstraints]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> OverallStatus;

		[ConstantEnumerationDefault(0)]
		[NoConstraints]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> SensorLeadBreak;

		[ConstantEnumerationDefault(0)]
		[NoConstraints]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> SensorShortCircuit;

		/// <summary>
		/// Not read from a byte: NE107StatusRecord sets it to the larger of SensorLeadBreak and
		/// SensorShortCircuit.
		/// </summary>
		[ConstantEnumerationDefault(0)]
		[NoConstraints]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> SensorConnectionError;
	}
}
