/*
 * Maps a five-byte device record onto three data objects and back: bytes 0 to 3 carry the float
 * Value through BitShifter's BE helpers, and byte 4 packs Quality and Limits together through
 * ObtanorTypes. The getter builds the array from the fields' DeviceValue, and the setter decodes
 * the same layout.
 */
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using BrinoLin.BasicDataTypes;
using PrireLin.Infrastructure.Helper;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
	public class DS_101_DataRecord : SimpleRecordDataObjectBase
	{
		[NoConstraints]
		public FloatDataObject Value;

		/// <summary>
		/// Quality and Limits start at Good and Unknown; the getter reads both as I32Value device
		/// values.
		/// </summary>
		[NoConstraints]
		[DynamicEnumerationDefault((int)EValueQuality.Good)]
		[DynamicEnumerationEnum(typeof(EValueQuality))]
		public EnumerationDataObject Quality;

		[NoConstraints]
		[DynamicEnumerationDefault((int)EValueLimits.Unknown)]
		[DynamicEnumerationEnum(typeof(EValueLimits))]
		public EnumerationDataObject Limits;

		#region IPersistenceSerializer Members

		public override CoDIAValue RecordDeviceValue
		{
			get
			{
				byte[] ret_Val = new byte[5];
				// first bytes
				BitShifter.SetBytesBE(((FloatValue) Value.DeviceValue).Value, ret_Val, 0);
				// fifth byte
				ret_Val[4] = ObtanorTypes.ByteFromQualityLimits(((I32Value) Quality.DeviceValue).Value, ((I32Value) Limits.DeviceValue).Value);

				return new ByteArrayValue(ret_Val, false);
			}
			set
			{
				// The incoming value is expected to be a ByteArrayValue; any other type leaves
				// inData null.
				byte[] inData = (value as ByteArrayValue).Value;

				// check length
				if (inData.Length != 5)
					DbC.Fail(this, "DS-101 shall have a size of 5 bytes: " + StringUtils.ArrayToStringBuilder(inData));

				Value.DeviceValue = new FloatValue(BitShifter.FloatFromBEArray(inData, 0));
				// Byte 4 is decoded twice, once for quality and once for limits, mirroring
				// ByteFromQualityLimits in the getter.
				Quality.DeviceValue = new I32Value((int) ObtanorTypes.ByteToValueQuality(inData[4]));
				Limits.DeviceValue = new I32Value((int) ObtanorTypes.ByteToValueLimits(inData[4]));
			}
		}

		#endregion

	}
}
