/*
 * Converts one unsigned 8-bit value to and from one byte or one ushort. Every path in both
 * directions passes the value through BitShifter.ReverseBits. Each method checks its input first,
 * with CheckType or CheckArrayLength, and then handles exactly one element, so elementCount is
 * never read.
 */
using System;


using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.DatatypeConversion
{
	public class ConvertBitfield8FF : ConverterBase, IConvertDatatype, IAllocatable
	{

    public Type GetSourceType () { return typeof (U8Value); }
    /// <summary>
    /// Matches the single element that FromByteArray and FromUshortArray each consume per call.
    /// </summary>
    public int GetSourceTypeSize () { return 1; }

    //Inverts the order of bits in the byte.

    //from U8Value to byte[]
    public byte[] ToByteArray (CoDIAValue val)
    {
      CheckType (val is U8Value, val, typeof (U8Value));
      U8Value actVal = (U8Value) val;
      byte[] res = new byte[1];
      res[0] = BitShifter.ReverseBits (actVal.Value);
      return res;
    }

    //from U8Value to ushort[]
    public ushort[] ToUshortArray (CoDIAValue val)
    {
      CheckType (val is U8Value, val, typeof (U8Value));
      U8Value actVal = (U8Value) val;
      ushort[] res = new ushort[1];
      // The reversed byte is widened into the ushort, so the upper 8 bits of the result are always
      // zero.
      res[0] = BitShifter.ReverseBits (actVal.Value);
      return res;
    }

    //from byte[] to U8Value
    public CoDIAValue FromByteArray (byte[] val, int startIndex, int elementCount, out int usedBytes)
    {
      CheckArrayLength (val, startIndex, 1, "not enough bytes left in the array");
      byte b = BitShifter.ReverseBits (val[startIndex]);
      U8Value res = new U8Value (b);
      usedBytes = 1;
      return res;
    }

    //from ushort[] to U8Value
    public CoDIAValue FromUshortArray (ushort[] val, int startIndex, int elementCount, out int usedUshorts)
    {
      CheckArrayLength (val, startIndex, 1, "not enough ushorts left in the array");
      // The cast keeps only the low 8 bits of the ushort, so the high byte is dropped before the
      // bits are reversed.
      byte b = BitShifter.ReverseBits ((byte) val[startIndex]);
      U8Value res = new U8Value (b);
      usedUshorts = 1;
      return res;
    }

    #region IAllocatable Members

    /// <summary>
    /// The class declares no fields, so a new instance behaves the same as any other.
    /// </summary>
    IAllocatable IAllocatable.CreateNewInstance ()
    {
      return new ConvertBitfield8FF ();
    }

    #endregion

  }
}
