/*
 * Decodes a fixed 68-byte NE107 status block into enumeration data objects: a record-wide overall
 * state, a device part, four VC channels and twelve bi channels. Setting RecordDeviceValue stores
 * the bytes in RawData, copies single bytes into the fields, then derives combined states from
 * pairs of them. Reading RecordDeviceValue returns what RawData holds, not a re-encoding of the
 * fields, so changes to decoded fields never alter it.
 */
using System;
using System.Linq;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using BrinoLin.Infrastructure.DesignByContract;
using System.Windows;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Exceptions;

namespace Caltevia.DeviceModel.DataObjects
{
	/// <summary>
	/// Represents combined status of a CALTEVIA NE107 device and its channels.
	/// </summary>
	public class NE107StatusRecord : ComplexRecordDataObjectBase
	{
		[ConstantEnumerationDefault(0)]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "NE107StatusRecord.OverallStatus.Label", "0c80f36e-1f6e-45b5-896b-64c51d53f4c8", "Overall status", "Label shown for overall status (device+channels) of NE107StatusRecord.")]
		[ConstantHelp("Caltevia.DeviceModel.Strings", "NE107StatusRecord.OverallStatus.Help", "1527ba25-f592-44c6-83e9-2b6af252eaa3", "Overall status", "Help shown for overall status (device+channels) of NE107StatusRecord.")]
		[NoConstraints]

		public GenericNonExtendableEnumerationDataObject<ENE107Status> OverallStatus;

		public NE107DeviceStatusRecord Device;

		/// <summary>
		/// Twelve bi channels, three per VC channel; the setter's offsets rely on this count and on
		/// VcChannels having four entries.
		/// </summary>
		[DataObjectContainerArray(12)]
		public NE107BiChannelStatusRecord[] BiChannels;

		[DataObjectContainerArray(4)]
		public NE107VcChannelStatusRecord[] VcChannels;

		#region RawData

		/// <summary>
		/// Keeps the record exactly as set; the RecordDeviceValue getter reads it back from here.
		/// </summary>
		[ConstantLabel("NE107StatusRecord.RawData")]
		[NoConstraints]
		public ByteArrayDataObject RawData;

		#endregion

		/// <summary>
		/// gets/sets DeviceValue of this DataObjectContainer
		/// </summary>
		public override CoDIAValue RecordDeviceValue
		{
			get { return new ByteArrayValue(((ByteArrayValue)RawData.DeviceValue).Value); }
			set
			{
				// Layout: byte 0 record overall, byte 1 device overall, bytes 2 to 13 channel
				// overall states, 14 device error, 15 memory error, then four 13-byte VC blocks
				// from byte 16, so 16 + 4 × 13 = 68.
				byte[] bytes = ((ByteArrayValue)value).Value;

                // Caltevia has a fixed length: This Block has a fixed length: RecordDeviceValue; Length:68 Bytes
                DbC.Ensure(this, bytes.Length == 68, "NE107StatusRecord record shall have a size of 68 bytes.");

                RawData.DeviceValue = new ByteArrayValue(bytes);


                OverallStatus.DeviceValue = new I32Value(bytes[0]);
				Device.OverallStatus.DeviceValue = new I32Value(bytes[1]);
				Device.DeviceError.DeviceValue = new I32Value(bytes[14]);
				Device.MemoryError.DeviceValue = new I32Value(bytes[15]);

				for (int i = 0; i < VcChannels.Length; i++)
				{
					// VC block i starts at 16 + 13i; for i = 3 that is byte 55, and the block ends
					// at byte 67, the last byte of the record.
					int offset = 16 + i * 13;
					VcChannels[i].OverallStatus.DeviceValue = new I32Value(bytes[i+2]);

					VcChannels[i].ValveLeadBreak.DeviceValue				= new I32Value(bytes[offset+0]);
					VcChannels[i].ValveShortCircuit.DeviceValue				= new I32Value(bytes[offset+1]);
					VcChannels[i].SensorALeadBreak.DeviceValue				= new I32Value(bytes[offset+2]);
					VcChannels[i].SensorAShortCircuit.DeviceValue			= new I32Value(bytes[offset+3]);
					VcChannels[i].SensorBLeadBreak.DeviceValue				= new I32Value(bytes[offset+4]);
					VcChannels[i].SensorBShortCircuit.DeviceValue			= new I32Value(bytes[offset+5]);
					VcChannels[i].ValveMechBlocked.DeviceValue				= new I32Value(bytes[offset+6]);
					VcChannels[i].ValvePositionMismatch.DeviceValue			= new I32Value(bytes[offset+7]);
					VcChannels[i].ValveTravelCountLimitExceeded.DeviceValue	= new I32Value(bytes[offset+8]);
					VcChannels[i].ValveBreakTimeOpenCloseExceeded.DeviceValue = new I32Value(bytes[offset + 9]);
					VcChannels[i].ValveBreakTimeCloseOpenExceeded.DeviceValue = new I32Value(bytes[offset + 10]);
					VcChannels[i].ValveTravelTimeOpenCloseExceeded.DeviceValue = new I32Value(bytes[offset + 11]);
					VcChannels[i].ValveTravelTimeCloseOpenExceeded.DeviceValue = new I32Value(bytes[offset + 12]);

					// These read the Value of fields assigned just above, so they must stay after
					// them; each takes the numerically larger status code of its pair, and
					// ValveMechWarning the largest of the four time codes.
					VcChannels[i].ValveConnectionError.DeviceValue			= new I32Value(Math.Max((int)VcChannels[i].ValveLeadBreak.Value,		(int)VcChannels[i].ValveShortCircuit.Value));
					VcChannels[i].SensorAConnectionError.DeviceValue		= new I32Value(Math.Max((int)VcChannels[i].SensorALeadBreak.Value,		(int)VcChannels[i].SensorAShortCircuit.Value));
					VcChannels[i].SensorBConnectionError.DeviceValue		= new I32Value(Math.Max((int)VcChannels[i].SensorBLeadBreak.Value,		(int)VcChannels[i].SensorBShortCircuit.Value));
					VcChannels[i].ValveMechError.DeviceValue				= new I32Value(Math.Max((int)VcChannels[i].ValveMechBlocked.Value,		(int)VcChannels[i].ValvePositionMismatch.Value));
					VcChannels[i].ValveMechWarning.DeviceValue				=
						new I32Value(Math.Max(Math.Max((int)VcChannels[i].ValveBreakTimeOpenCloseExceeded.Value, (int)VcChannels[i].ValveBreakTimeCloseOpenExceeded.Value),
						Math.Max((int)VcChannels[i].ValveTravelTimeOpenCloseExceeded.Value, (int)VcChannels[i].ValveTravelTimeCloseOpenExceeded.Value)));
				}

				for (int i = 0; i < BiChannels.Length; i++)
				{
					// Bi channel i maps into VC block i / 3, to its valve, sensor A or sensor B
					// byte pair for i % 3 = 0, 1, 2; for i = 4 that is 16 + 2 + 13 = 31, VC
					// channel 1's SensorALeadBreak byte.
					int offset = 16 + ((i%3) * 2) + ((i/3) * 13);
					BiChannels[i].OverallStatus.DeviceValue			= new I32Value(bytes[i + 2]);
					BiChannels[i].SensorLeadBreak.DeviceValue		= new I32Value(bytes[offset + 0]);
					BiChannels[i].SensorShortCircuit.DeviceValue	= new I32Value(bytes[offset + 1]);

					// Same max rule as the VC connection errors, so it equals the matching
					// connection error of VC channel i / 3.
					BiChannels[i].SensorConnectionError.DeviceValue	= new I32Value(Math.Max((int)BiChannels[i].SensorLeadBreak.Value,	(int)BiChannels[i].SensorShortCircuit.Value));
				}
			}
		}
	}
}
