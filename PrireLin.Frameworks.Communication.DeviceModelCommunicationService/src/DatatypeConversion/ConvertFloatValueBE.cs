/*
 * Converts a 32-bit float to and from four bytes, most significant byte first. Both ushort
 * conversions end in DbC.Fail. ToByteArray reverses the bytes from BitConverter.GetBytes.
 * FromByteArray builds a 32-bit word from the four bytes at startIndex and hands that word's bytes
 * to BitConverter.ToSingle.
 */
using System;
using System.Text;


using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.DatatypeConversion
{
	public class ConvertFloatValueBE : ConverterBase, IConvertDatatype, IAllocatable
	{

    public Type GetSourceType () { return typeof (FloatValue); }
    /// <summary>
    /// Matches the four bytes that FromByteArray checks for and reports through usedBytes.
    /// </summary>
    public int GetSourceTypeSize () { return 4; }

    // from FloatValue to byte[]
    public byte[] ToByteArray (CoDIAValue val)
    {
      byte[] actArray = new byte[4];
      CheckType (val is FloatValue, val, typeof (FloatValue));
      FloatValue actVal = (FloatValue) val;
      // GetBytes returns bytes in host order. On a little-endian host, 1.0f (0x3F800000) gives 00
      // 00 80 3F, and the swaps below turn that into 3F 80 00 00.
      byte[] tmpVal = BitConverter.GetBytes (actVal.Value);

      actArray[0] = tmpVal[3];
      actArray[1] = tmpVal[2];
      actArray[2] = tmpVal[1];
      actArray[3] = tmpVal[0];

      return actArray;
    }

    // from FloatValue to ushort[]
    public ushort[] ToUshortArray (CoDIAValue val)
    {
      DbC.Fail (this, "Not implemented");
      return null;
    }

    // from byte[] to FloatValue
    public CoDIAValue FromByteArray (byte[] val, int startIndex, int elementCount, out int usedBytes)
    {
      CheckArrayLength (val, startIndex, 4, "not enough bytes left in the array");
      uint l = BitShifter.DWordFromBEArray (val, startIndex);
      // ToSingle reinterprets the word's bit pattern as a float rather than converting the integer
      // value numerically.
      float f = BitConverter.ToSingle (BitShifter.GetBytesLE (l), 0);
      FloatValue res = new FloatValue (f);

      usedBytes = 4;
      return res;
    }

    // from ushort[] to FloatValue
    public CoDIAValue FromUshortArray (ushort[] val, int startIndex, int elementCount, out int usedUshorts)
    {
      DbC.Fail (this, "Not implemented");
      usedUshorts = 0;
      return new FloatValue (0.0f);
    }

    #region IAllocatable Members

    IAllocatable IAllocatable.CreateNewInstance ()
    {
      return new ConvertFloatValueBE ();
    }

    #endregion

  }
}
