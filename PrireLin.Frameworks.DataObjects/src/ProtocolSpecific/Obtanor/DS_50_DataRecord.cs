/*
 * Converts between a six-byte device record and four typed DataObject fields through the
 * RecordDeviceValue property. The getter builds a fresh array from each field's DeviceValue, and
 * the setter splits an incoming ByteArrayValue back into those fields. Both directions must use
 * the same offsets: byte 0 for quality and limits, bytes 1 to 4 for the float, and byte 5 for the
 * enabled flag.
 */
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using BrinoLin.BasicDataTypes;
using PrireLin.Infrastructure.Helper;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
	public class DS_50_DataRecord : SimpleRecordDataObjectBase
	{
		/// <summary>
		/// Simulation value
		/// </summary>
		[DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_50.Value.Label", "5e8f172b-f014-4e8a-99de-eb377bf77361", "Simulated Value", "Label of DS_50 record 'Value' field")]
		[DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_50.Value.Help", "cc4147e0-1e95-4fdd-be0d-6ca441eea9f4", "Simulated Value", "Help for DS_50 record 'Value' field")]
		[NoConstraints]
		public FloatDataObject Value;

		/// <summary>
		/// Simulated quality
		/// </summary>
		[DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_50.Quality.Label", "682a05db-9583-4f2f-903f-c9eb89453687", "Simulated Quality", "Label of DS_50 record 'Quality' field")]
		[DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_50.Quality.Help", "fb610651-cf15-4cba-ba4f-d843296708d9", "Simulated Quality", "Help for DS_50 record 'Quality' field")]
		[DynamicEnumerationDefault(0)]
		[DynamicEnumerationEnum(typeof(EValueQuality))]
		[NoConstraints]
		public EnumerationDataObject Quality;

		/// <summary>
		/// Simulated limits
		/// </summary>
		[DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_50.Limits.Label", "c1281bfd-57ab-44ad-87bf-4b748c0f37b6", "Simulated Limits", "Label of DS_50 record 'Limits' field")]
		[DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_50.Limits.Help", "994a40a1-759c-4b85-9765-845565403c05", "Simulated Limits", "Help for DS_50 record 'Limits' field")]
		[DynamicEnumerationDefault(0)]
		[DynamicEnumerationEnum(typeof(EValueLimits))]
		[NoConstraints]
		public EnumerationDataObject Limits;

		/// <summary>
		/// TRUE: The block functions with simulated values.
		/// </summary>
		[DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_50.Enabled.Label", "b9773a36-1eec-4b8b-81c0-0f0a858c5e92", "Simulation enabled", "Label of DS_50 record 'Enabled' field")]
		[DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DS_50.Enabled.Help", "5e9888fc-9fc4-4782-8d40-d657d9e7eca7", "Simulation enabled", "Help for DS_50 record 'Enabled' field")]
		[DynamicBooleanDefault(false)]
		[NoConstraints]
		public BooleanDataObject Enabled;


		/// <summary>
		/// Returns or sets the current DeviceValue of this DataObject.
		/// </summary>
		public override CoDIAValue RecordDeviceValue
		{
			get
			{
				// The size is fixed at six bytes, the same length the setter demands, so an array
				// from this getter is accepted by the setter.
				byte[] ary = new byte[6];

				// Quality and Limits share one byte, so both enumerations are packed into byte 0
				// by ObtanorTypes.
				ary[0] = ObtanorTypes.ByteFromQualityLimits((EValueQuality)((I32Value)Quality.DeviceValue).Value, (EValueLimits)((I32Value)Limits.DeviceValue).Value);
				// The float fills bytes 1 to 4 through the big-endian helper, which leaves byte 5
				// free for the flag.
				BitShifter.SetBytesBE(((FloatValue)Value.DeviceValue).Value, ary, 1);
				// Booleans are written as exactly 1 or 0.
				ary[5] = ((BooleanValue)Enabled.DeviceValue).Value ? (byte)1 : (byte)0;

				return new ByteArrayValue(ary);
			}
			set
			{
				// The cast throws InvalidCastException if the value is not a ByteArrayValue, and
				// that happens before the length check.
				byte[] ary = ((ByteArrayValue)value).Value;

				// Any length other than six is reported through DbC.Fail; the reads below index
				// bytes 0 to 5.
				if (ary.Length != 6)
					DbC.Fail(this, "DS-50 shall have a size of 6 bytes: " + StringUtils.ArrayToStringBuilder(ary));

				// Quality and Limits are both decoded from byte 0. Each is stored as an I32Value,
				// which is the type the getter casts back to.
				Quality.DeviceValue = new I32Value((int)ObtanorTypes.ByteToValueQuality(ary[0]));
				Limits.DeviceValue = new I32Value((int)ObtanorTypes.ByteToValueLimits(ary[0]));
				Value.DeviceValue = new FloatValue(BitShifter.FloatFromBEArray(ary, 1));
				// Any nonzero byte counts as enabled, so an incoming 0x05 reads as true and is
				// written back by the getter as 1.
				Enabled.DeviceValue = new BooleanValue(ary[5] == 0 ? false : true);
			}
		}
	}
}
