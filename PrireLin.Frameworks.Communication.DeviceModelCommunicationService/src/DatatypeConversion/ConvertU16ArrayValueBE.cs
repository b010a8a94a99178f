/*
 * Converts arrays of unsigned 16-bit values to and from byte arrays, writing each element high
 * byte first. It also converts them to and from ushort arrays element for element. Both From
 * methods treat an elementCount of zero as all remaining data from startIndex. They report how
 * much input they used through their out parameter, counted in bytes or in ushorts.
 */
using System;


using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

using PrireLin.DataTypes;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.DatatypeConversion
{
	public class ConvertU16ArrayValueBE : ConverterBase, IConvertDatatype, IAllocatable
	{

    public Type GetSourceType () { return typeof (U16ArrayValue); }
    /// <summary>
    /// Two bytes per element, matching the byte pairs that FromByteArray reads.
    /// </summary>
    public int GetSourceTypeSize () { return 2; }

    public byte[] ToByteArray (CoDIAValue val)
    {
      CheckType (val is U16ArrayValue, val, typeof (U16ArrayValue));
      U16ArrayValue actVal = (U16ArrayValue) val;
      byte[] actArray = new byte[actVal.Value.Length * 2];
      for (int i = 0; i < actVal.Value.Length; i++)
      {
        // For example, 0x1234 becomes the bytes 0x12, 0x34. An array of n elements yields 2n
        // bytes.
        actArray[i * 2] = BitShifter.HiByte (actVal.Value[i]);
        actArray[i * 2 + 1] = BitShifter.LoByte (actVal.Value[i]);
      }
      return actArray;
    }

    public ushort[] ToUshortArray (CoDIAValue val)
    {
      CheckType (val is U16ArrayValue, val, typeof (U16ArrayValue));
      U16ArrayValue actVal = (U16ArrayValue) val;
      // No per-element conversion is needed, so the value's ushort array is returned as it is.
      return actVal.Value;
    }

    public CoDIAValue FromByteArray (byte[] val, int startIndex, int elementCount, out int usedBytes)
    {
      int loopCount = 0;
      if (elementCount != 0)
      {
        // Keeps 2 * elementCount below Int32.MaxValue before it is used as a byte count in
        // CheckArrayLength.
        DbC.Assert (this, elementCount < Int32.MaxValue / 2, "elementCount is too big for Int32");
        CheckArrayLength (val, startIndex, 2 * elementCount, "not enough bytes left in the array");
        loopCount = elementCount;
      }
      else
      {
        // With a zero count, the remaining bytes must pair up exactly. For example, an 8-byte
        // array with startIndex 2 leaves 6 bytes, which gives 3 elements and usedBytes 6.
        DbC.Assert (this, (val.Length - startIndex) % 2 == 0, "if, elementCount!=0, remaining bytes must be a multiple of 2 for this type!");
        loopCount = (val.Length - startIndex) / 2;
      }
      ushort[] actArray = new ushort[loopCount];
      for (int i = 0; i < loopCount; i++)
      {
        // The first byte of each pair goes to MakeWord as its first argument, the same pair order
        // ToByteArray writes.
        actArray[i] = BitShifter.MakeWord (val[startIndex + 2 * i], val[startIndex + 1 + 2 * i]);
      }
      U16ArrayValue res = new U16ArrayValue (actArray);
      usedBytes = loopCount * 2;
      return res;
    }

    public CoDIAValue FromUshortArray (ushort[] val, int startIndex, int elementCount, out int usedUshorts)
    {
      // Here elementCount counts ushorts, one per element. Zero takes the rest of val from
      // startIndex.
      int loopCount = elementCount;
      if (loopCount == 0)
        loopCount = val.Length - startIndex;
      ushort[] actArray = new ushort[loopCount];
      for (int i = 0; i < loopCount; i++)
      {
        actArray[i] = val[startIndex + i];
      }
      U16ArrayValue res = new U16ArrayValue (actArray);
      usedUshorts = loopCount;
      return res;
    }

    #region IAllocatable Members

    IAllocatable IAllocatable.CreateNewInstance ()
    {
      return new ConvertU16ArrayValueBE ();
    }

    #endregion

  }
}
