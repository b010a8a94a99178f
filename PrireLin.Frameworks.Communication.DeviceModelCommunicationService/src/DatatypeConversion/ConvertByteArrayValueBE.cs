/*
 * Copies byte sequences between a ByteArrayValue and a byte array. Both ushort conversions end in
 * DbC.Fail. FromByteArray reports how many bytes it took through usedBytes, so a caller can
 * advance its read position past the value.
 */
using System;


using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.DatatypeConversion
{
	public class ConvertByteArrayValueBE : ConverterBase, IConvertDatatype, IAllocatable
	{

		public Type GetSourceType()
		{
			return typeof (ByteArrayValue);
		}

		public int GetSourceTypeSize()
		{
			return 1;
		}

		// from ByteArrayValue to byte[]
		public byte[] ToByteArray(CoDIAValue val)
		{
			CheckType(val is ByteArrayValue, val, typeof (ByteArrayValue));
			ByteArrayValue actVal = (ByteArrayValue) val;
			byte[] actArray = new byte[actVal.Value.Length];
			for (int i = 0; i < actVal.Value.Length; i++)
			{
				// Masking with 0xFF keeps the argument within 0 to 255, which is the range
				// Convert.ToByte accepts without throwing.
				actArray[i] = Convert.ToByte(actVal.Value[i]&0xFF);
			}
			return actArray;
		}

		// from ByteArrayValue to ushort[]
		public ushort[] ToUshortArray(CoDIAValue val)
		{
			DbC.Fail(this, "not yet implemented!");
			return null;
		}

		// from byte[] to ByteArrayValue
		public CoDIAValue FromByteArray(byte[] val, int startIndex, int elementCount, out int usedBytes)
		{
			int loopCount;
			// An elementCount of zero takes everything from startIndex to the end. For example, a
			// 10-byte array with startIndex 4 yields 6 bytes and usedBytes 6. Only a nonzero count
			// goes through CheckArrayLength.
			if (elementCount != 0)
			{
				CheckArrayLength(val, startIndex, elementCount, "not enough bytes left in the array");
				loopCount = elementCount;
			}
			else
			{
				loopCount = val.Length - startIndex;
			}
			// The bytes are copied into a new array, so the result does not hold val itself.
			byte[] actArray = new byte[loopCount];
			for (int i = 0; i < loopCount; i++)
			{
				actArray[i] = val[startIndex + i];
			}
			ByteArrayValue res = new ByteArrayValue(actArray, false);
			usedBytes = loopCount;
			return res;
		}

		// from ushort[] to ByteArrayValue
		public CoDIAValue FromUshortArray(ushort[] val, int startIndex, int elementCount, out int usedUshorts)
		{
			DbC.Fail(this, "not yet implemented!");
			usedUshorts = 0;
			return null;
		}

		#region IAllocatable Members

		IAllocatable IAllocatable.CreateNewInstance()
		{
			return new ConvertByteArrayValueBE();
		}

		#endregion

	}
}
