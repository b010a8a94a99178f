using System;

using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

using RalveZo.DeviceModel.DataObjects;


namespace RalveZo.DeviceModel.DataObjects
{
	/// <summary>
	/// The NE107 record.
	/// </summary>
	public class NE107StatusRecord : ComplexRecordDataObjectBase
	{

		/// <summary>
		/// Overall Status of all NE107 statuus indications: No Error, Errors as well as their recommendations ar returned.
		/// </summary>
		[ConstantLabel("RalveZo.DeviceModel.Strings", "NE107StatusRecord.OverallStatus.Label", "a572b0d8-575d-42d8-adff-fd5a792ef271", "Overall Status", "Label shown for overall status (device+channels) of NE107StatusRecord.")]
		[ConstantHelp("RalveZo.DeviceModel.Strings", "NE107StatusRecord.OverallStatus.Help", "a46644d5-2e27-4ad0-b4e6-db6c9c8de7ad", "Overall Status", "Help shown for overall status (device+channels) of NE107StatusRecord.")]
		[NoConstraints]
		[ConstantEnumerationDefault(0)]
		public GenericNonExtendableEnumerationDataObject<ENE107Status> OverallStatus;


		/// <summary>Device status container.</summary>
		public NE107DeviceStatusRecord Device;


		/// <summary>Channels array.
		/// <para>Default value is an array with 8 elements.</para>
		/// </summary>
		/// <returns>Array of NE107 channel status.</returns>
		[DataObjectContainerArray(8)]
		public NE107ChannelStatusRecord[] Channels;



		/// <summary>
		/// Device record value.
		/// <para>NE107 record of 62 bytes : Overall Status + Device Status + Channel Status (8)
		/// <list type="table">
		/// <item> <term>0 Byte</term>  <description>Overall Status</description></item>
		/// <item> <term>1 Byte</term>   <description>Device Overall Status</description></item>
		/// <item> <term>2...9 Byte</term>   <description>Channel 1...8 Overall Status</description></item>
		/// <item> <term>10 Byte</term>   <description>Memory error</description></item>
		/// <item> <term>11 Byte</term>   <description>Device error</description></item>
		/// <item> <term>12 Byte</term>   <description>Body_temp_to_high</description></item>
		/// <item> <term>13 Byte</term>   <description>Body_temp_to_low</description></item>
		/// <item> <term>14...61 Byte</term>   <description>Channel 1...8 flags, 6 bytes per channel: lead break, short circuit, overrange, underrange, DIA_EXT_C1_DISABLED, DIA_EXT_C1_EXE_CAL</description></item>
		/// </list>
		/// </para>
		/// </summary>
		/// <returns>Record value</returns>
		public override CoDIAValue RecordDeviceValue
		{
			// The layout assumes Channels holds exactly 8 entries; more would write past byte 61
			// and fewer would leave trailing bytes zero.
			get
			{
				// Bytes not filled below stay zero, so the record is always 62 bytes regardless of
				// channel values.
				Byte[] deviceValue = new Byte[62];

				// Each status value is truncated to its low byte, so values above 255 would not
				// survive a round trip.
				deviceValue[0] = (Byte)((I32Value)this.OverallStatus.DeviceValue).Value;

				deviceValue[1] = (Byte)((I32Value)this.Device.OverallStatus.DeviceValue).Value;
				deviceValue[10] = (Byte)((I32Value)this.Device.MemoryError.DeviceValue).Value;
				deviceValue[11] = (Byte)((I32Value)this.Device.DeviceError.DeviceValue).Value;
				deviceValue[12] = (Byte)((I32Value)this.Device.BodyTempToHigh.DeviceValue).Value;
				deviceValue[13] = (Byte)((I32Value)this.Device.BodyTempToLow.DeviceValue).Value;

				// Channel i owns overall byte 2 + i and six flag bytes from 14 + i * 6; for i = 7
				// these are byte 9 and bytes 56 to 61.
				for (Int32 i = 0; i < this.Channels.Length; i++)
				{
					deviceValue[2 + i] = (Byte)((I32Value)this.Channels[i].OverallStatus.DeviceValue).Value;
					deviceValue[14 + i * 6] = (Byte)((I32Value)this.Channels[i].LeadBreak.DeviceValue).Value;
					deviceValue[15 + i * 6] = (Byte)((I32Value)this.Channels[i].ShortCircuit.DeviceValue).Value;
					deviceValue[16 + i * 6] = (Byte)((I32Value)this.Channels[i].Overrange.DeviceValue).Value;
					deviceValue[17 + i * 6] = (Byte)((I32Value)this.Channels[i].Underrange.DeviceValue).Value;
					deviceValue[18 + i * 6] = (Byte)((I32Value)this.Channels[i].DIA_EXT_C1_DISABLED.DeviceValue).Value;
					deviceValue[19 + i * 6] = (Byte)((I32Value)this.Channels[i].DIA_EXT_C1_EXE_CAL.DeviceValue).Value;

				}
				return new ByteArrayValue(deviceValue, false);
			}

			set
			{
				// Byte order here must match the getter exactly, or reading and writing the record
				// would swap fields.
				Byte[] deviceValue = ((ByteArrayValue)value).Value;

				// Size is checked before any field is assigned, so a wrong-length buffer changes
				// nothing.
				DbC.Ensure(this, deviceValue.Length == 62, "NE107StatusRecord record shall have a size of 62 bytes.", null);

				OverallStatus.DeviceValue = new I32Value(deviceValue[0]);

				Device.OverallStatus.DeviceValue = new I32Value(deviceValue[1]);
				Device.MemoryError.DeviceValue = new I32Value(deviceValue[10]);
				Device.DeviceError.DeviceValue = new I32Value(deviceValue[11]);
				Device.BodyTempToHigh.DeviceValue = new I32Value(deviceValue[12]);
				Device.BodyTempToLow.DeviceValue = new I32Value(deviceValue[13]);

				for (Int32 i = 0; i < this.Channels.Length; i++)
				{
					Channels[i].OverallStatus.DeviceValue = new I32Value(deviceValue[2 + i]);
					Channels[i].LeadBreak.DeviceValue = new I32Value(deviceValue[14 + i * 6]);
					Channels[i].ShortCircuit.DeviceValue = new I32Value(deviceValue[15 + i * 6]);
					Channels[i].Overrange.DeviceValue = new I32Value(deviceValue[16 + i * 6]);
					Channels[i].Underrange.DeviceValue = new I32Value(deviceValue[17 + i * 6]);
					Channels[i].DIA_EXT_C1_DISABLED.DeviceValue = new I32Value(deviceValue[18 + i * 6]);
					Channels[i].DIA_EXT_C1_EXE_CAL.DeviceValue = new I32Value(deviceValue[19 + i * 6]);
					// ConnectionError and RangeError are derived only on set, not sent back by the
					// getter; e.g. lead break 0 and short circuit 1 give ConnectionError 1.
					Channels[i].ConnectionError.DeviceValue = new I32Value((deviceValue[14 + i * 6] | deviceValue[15 + i * 6]));
					Channels[i].RangeError.DeviceValue = new I32Value((deviceValue[16 + i * 6] | deviceValue[17 + i * 6]));
				}

			}
		}
	}
}
